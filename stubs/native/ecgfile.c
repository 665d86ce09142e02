/* Stands for the recording reader and beat finder inside the analysis libraries (see ecgfile.h). */
#define _GNU_SOURCE
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <locale.h>
#include "ecgfile.h"

static locale_t c_locale, old_locale;

/* Opens the JSON file; numbers are written with a dot whatever the process locale. */
FILE *json_open(const char *path)
{
    if (!c_locale) c_locale = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
    old_locale = uselocale(c_locale);
    FILE *f = fopen(path, "w");
    if (!f) uselocale(old_locale);
    return f;
}

void json_close(FILE *f)
{
    fclose(f);
    uselocale(old_locale);
}

static int le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (int)((unsigned)p[3] << 24); }

/* Finds a tag; gives its data and size, or NULL. */
static const unsigned char *tag_data(const unsigned char *b, long len, int tag, int *size)
{
    if (len < 128) return NULL;
    int cnt = (int)((unsigned)b[41] << 24 | b[42] << 16 | b[43] << 8 | b[44]);
    for (int i = 0; i < cnt && 128 + i * 8 + 8 <= len; i++) {
        if (le32(b + 128 + i * 8) != tag) continue;
        int off = le32(b + 132 + i * 8);
        if (off < 0 || off + 4 > len) return NULL;
        *size = le32(b + off);
        if (*size < 0 || off + 4 + *size > len) return NULL;
        return b + off + 4;
    }
    return NULL;
}

static int tag_int(const unsigned char *b, long len, int tag, int def)
{
    int size;
    const unsigned char *d = tag_data(b, len, tag, &size);
    return d && size >= 4 ? le32(d) : def;
}

static void find_r(ecg_rec *e, const double *s)
{
    double mean = 0, max = 0;
    for (int i = 0; i < e->n; i++) mean += s[i];
    mean /= e->n;
    for (int i = 0; i < e->n; i++) if (fabs(s[i] - mean) > max) max = fabs(s[i] - mean);
    int gap = e->fs / 5;
    e->r = malloc(sizeof(int) * (e->n / (gap ? gap : 1) + 2));
    e->nr = 0;
    for (int i = 1; i + 1 < e->n && max > 0; i++) {
        double a = fabs(s[i] - mean);
        if (a < 0.6 * max || a < fabs(s[i - 1] - mean) || a < fabs(s[i + 1] - mean)) continue;
        if (e->nr && i - e->r[e->nr - 1] < gap) {
            if (a > fabs(s[e->r[e->nr - 1]] - mean)) e->r[e->nr - 1] = i;
            continue;
        }
        e->r[e->nr++] = i;
    }
    e->rr = e->nr > 1 ? (double)(e->r[e->nr - 1] - e->r[0]) / (e->nr - 1) : e->n;
    e->pre = (int)(e->rr / 3);
    e->post = (int)(e->rr) - e->pre;
    e->used = 0;
    for (int i = 0; i < e->nr; i++)
        if (e->r[i] - e->pre >= 0 && e->r[i] + e->post <= e->n) e->used++;
}

double *ecg_lead(ecg_rec *e, int k) { return e->lead[k < e->leads ? k : 0]; }

void ecg_prepare(ecg_rec *e)
{
    e->x = malloc(sizeof(double) * e->n);
    e->y = malloc(sizeof(double) * e->n);
    e->z = malloc(sizeof(double) * e->n);
    for (int i = 0; i < e->n; i++) {
        if (e->leads >= 12) {
            /* X/Y/Z formed from the twelve leads as CommonFuns.GetFrankData forms them */
            double **l = e->lead;
            e->x[i] = 0.61 * l[9][i] + 0.171 * l[8][i] - 0.781 * l[6][i];
            e->y[i] = 0.345 * l[10][i] - l[11][i] + (0.655 * (2 * l[1][i] - l[0][i])) / 3.0;
            e->z[i] = -(0.133 * l[9][i] + 0.736 * l[10][i] - 0.264 * l[6][i] - 0.374 * l[7][i] - 0.231 * l[8][i]);
        } else {
            e->x[i] = ecg_lead(e, 0)[i];
            e->y[i] = ecg_lead(e, 1)[i];
            e->z[i] = ecg_lead(e, 2)[i];
        }
    }
    find_r(e, ecg_lead(e, 1));
}

int ecg_read(const char *path, ecg_rec *e)
{
    memset(e, 0, sizeof *e);
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *b = malloc(len > 0 ? len : 1);
    long got = fread(b, 1, len, f);
    fclose(f);
    int size;
    const unsigned char *w = tag_data(b, got, 0x0801, &size);
    e->leads = tag_int(b, got, 0x0205, 0);
    e->fs = tag_int(b, got, 0x0206, 1000);
    if (!w || e->leads <= 0 || e->fs <= 0 || (e->n = size / ((e->leads + 1) * 2)) < 2) { free(b); return 0; }
    e->lead = malloc(sizeof(double *) * e->leads);
    for (int k = 0; k < e->leads; k++) {
        e->lead[k] = malloc(sizeof(double) * e->n);
        for (int i = 0; i < e->n; i++) {
            const unsigned char *p = w + (i * (e->leads + 1) + k) * 2;
            e->lead[k][i] = (short)(p[0] | p[1] << 8);
        }
    }
    free(b);
    ecg_prepare(e);
    return 1;
}

void ecg_free(ecg_rec *e)
{
    for (int k = 0; k < e->leads && e->lead; k++) free(e->lead[k]);
    free(e->lead); free(e->x); free(e->y); free(e->z); free(e->r);
}

double *ecg_average(ecg_rec *e, const double *s)
{
    int len = e->pre + e->post;
    double *a = calloc(len > 0 ? len : 1, sizeof(double));
    for (int i = 0; i < e->nr; i++) {
        if (e->r[i] - e->pre < 0 || e->r[i] + e->post > e->n) continue;
        for (int j = 0; j < len; j++) a[j] += s[e->r[i] - e->pre + j] / e->used;
    }
    return a;
}

/* Limits of the waves of an average beat: the QRS from the slope of the spatial magnitude around
 * R (where it falls under a tenth of its steepest), P and T from the largest magnitude before Q
 * and after S (where it falls under half of that peak). */
void ecg_fiducials(ecg_rec *e, const double *ax, const double *ay, const double *az, ecg_fid *f)
{
    int len = e->pre + e->post, r = e->pre, w = e->fs / 10, i;
    double *m = malloc(sizeof(double) * (len > 1 ? len : 2)), gmax = 0;
    for (i = 0; i < len; i++)
        m[i] = sqrt(pow(ax[i] - ax[0], 2) + (ay ? pow(ay[i] - ay[0], 2) : 0) + (az ? pow(az[i] - az[0], 2) : 0));
    int i1 = r, i2 = r;
    double g1 = -1, g2 = -1;
    for (i = r - w > 0 ? r - w : 0; i < r + w && i + 1 < len; i++) {
        double g = fabs(m[i + 1] - m[i]);
        if (g > gmax) gmax = g;
        if (i < r && g > g1) { g1 = g; i1 = i; }
        if (i >= r && g > g2) { g2 = g; i2 = i; }
    }
    for (f->q_begin = i1; f->q_begin > 0 && fabs(m[f->q_begin] - m[f->q_begin - 1]) >= 0.1 * gmax; f->q_begin--);
    for (f->s_end = i2; f->s_end + 1 < len && fabs(m[f->s_end + 1] - m[f->s_end]) >= 0.1 * gmax; f->s_end++);
    f->r = r;
    int tp = f->s_end, pp = 0;
    for (i = f->s_end; i < len; i++) if (m[i] > m[tp]) tp = i;
    for (f->t_begin = tp; f->t_begin > f->s_end && m[f->t_begin] >= 0.5 * m[tp]; f->t_begin--);
    for (f->t_end = tp; f->t_end + 1 < len && m[f->t_end] >= 0.5 * m[tp]; f->t_end++);
    for (i = 0; i < f->q_begin; i++) if (m[i] > m[pp]) pp = i;
    for (f->p_begin = pp; f->p_begin > 0 && m[f->p_begin] >= 0.5 * m[pp]; f->p_begin--);
    for (f->p_end = pp; f->p_end < f->q_begin && m[f->p_end] >= 0.5 * m[pp]; f->p_end++);
    free(m);
}

int ecg_hr(ecg_rec *e) { return e->nr > 1 ? (int)lround(60.0 * e->fs / e->rr) : 0; }

void json_int_array(FILE *f, const char *name, const int *v, int n, int comma)
{
    fprintf(f, "\"%s\":[", name);
    for (int i = 0; i < n; i++) fprintf(f, i ? ",%d" : "%d", v[i]);
    fprintf(f, comma ? "]," : "]");
}

void json_dbl_array(FILE *f, const char *name, const double *v, int n, int comma)
{
    fprintf(f, "\"%s\":[", name);
    for (int i = 0; i < n; i++) fprintf(f, i ? ",%.6g" : "%.6g", isfinite(v[i]) ? v[i] : 0);
    fprintf(f, comma ? "]," : "]");
}

void json_round_array(FILE *f, const char *name, const double *v, int n, int comma)
{
    fprintf(f, "\"%s\":[", name);
    for (int i = 0; i < n; i++) fprintf(f, i ? ",%ld" : "%ld", lround(v[i]));
    fprintf(f, comma ? "]," : "]");
}
