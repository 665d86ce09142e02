/* Shared part of the analysis stand-ins (libvcg/libtecg/libvlp/libfcg/libqtd/libhrv and 001's
 * x64 vector/tecg/vlp/fcg/qtd/hrv): reads an ECG recording file (TORTEFEN layout: catalogue count
 * big-endian at offset 41, catalogue from 128 as tag/offset int32 LE pairs, each item int32 LE size
 * then data; waveform tag 0801 holds int16 LE samples, leads + 1 shorts per sample, the last the
 * status word), finds the R peaks, forms the average beat and its wave limits, and writes JSON. */
#ifndef ECGFILE_H
#define ECGFILE_H
#include <stdio.h>

typedef struct {
    int leads, fs, n;      /* lead count, samples per second, samples per lead */
    double **lead;         /* lead[k][i] */
    double *x, *y, *z;     /* X/Y/Z leads */
    int *r, nr;            /* R-peak sample positions */
    double rr;             /* mean R-R interval in samples (n when fewer than two beats) */
    int pre, post, used;   /* average-beat window around each R, beats averaged */
} ecg_rec;

typedef struct { int p_begin, p_end, q_begin, r, s_end, t_begin, t_end; } ecg_fid;

int ecg_read(const char *path, ecg_rec *e);             /* 1 when the file has a waveform */
void ecg_prepare(ecg_rec *e);                           /* X/Y/Z and R peaks of leads already set */
void ecg_free(ecg_rec *e);
double *ecg_lead(ecg_rec *e, int k);                     /* lead k, or lead 0 when absent */
double *ecg_average(ecg_rec *e, const double *s);        /* average beat of s, length pre+post */
void ecg_fiducials(ecg_rec *e, const double *ax, const double *ay, const double *az, ecg_fid *f);
int ecg_hr(ecg_rec *e);                                  /* beats per minute from the mean R-R */
FILE *json_open(const char *path);
void json_close(FILE *f);
void json_int_array(FILE *f, const char *name, const int *v, int n, int comma);
void json_dbl_array(FILE *f, const char *name, const double *v, int n, int comma);
void json_round_array(FILE *f, const char *name, const double *v, int n, int comma);
#endif
