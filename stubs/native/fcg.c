/* Stands for lib\unmanaged\libfcg.dll (zq_fcg_file_to_json@8) and 001's lib\unmanaged\x64\fcg.dll
 * (zq_fcg_file_to_json): reads the ECG recording file and writes the frequency-ECG JSON that 002's
 * FcgJson reads, from the average beats of leads II and V5: their power spectra (IIAPS, V5APS),
 * the magnitude (RF) and quadrature part (Qxy) of their cross spectrum, all with the frequency
 * resolution fs / beat length; their cross-correlation by lag (Vxy, one sample per step) and the
 * histogram of the R-R intervals (PIH, 10 ms bins). Returns 1 when the JSON is written, 0 otherwise. */
#include <stdlib.h>
#include <math.h>
#include "ecgfile.h"

static void dft(const double *v, int n, int k, double *re, double *im)
{
    *re = *im = 0;
    for (int i = 0; i < n; i++) {
        *re += v[i] * cos(2 * M_PI * k * i / n);
        *im -= v[i] * sin(2 * M_PI * k * i / n);
    }
}

int zq_fcg_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    int len = e.pre + e.post, nk = len / 2 + 1, bin = 10, nh = 1;
    double *a = ecg_average(&e, ecg_lead(&e, 1)), *b = ecg_average(&e, ecg_lead(&e, 10));
    double *pa = calloc(nk, sizeof(double)), *pb = calloc(nk, sizeof(double));
    double *rf = calloc(nk, sizeof(double)), *q = calloc(nk, sizeof(double)), *v = calloc(len ? len : 1, sizeof(double));
    for (int k = 0; k < nk; k++) {
        double ar, ai, br, bi;
        dft(a, len, k, &ar, &ai);
        dft(b, len, k, &br, &bi);
        pa[k] = (ar * ar + ai * ai) / len;
        pb[k] = (br * br + bi * bi) / len;
        rf[k] = hypot(ar * br + ai * bi, ai * br - ar * bi) / len;
        q[k] = (ai * br - ar * bi) / len;
    }
    for (int l = 0; l < len; l++)
        for (int i = 0; i + l < len; i++) v[l] += a[i] * b[i + l] / len;
    for (int i = 1; i < e.nr; i++) if ((e.r[i] - e.r[i - 1]) * 1000 / e.fs / bin + 1 > nh) nh = (e.r[i] - e.r[i - 1]) * 1000 / e.fs / bin + 1;
    double *h = calloc(nh, sizeof(double));
    for (int i = 1; i < e.nr; i++) h[(e.r[i] - e.r[i - 1]) * 1000 / e.fs / bin]++;
    double res = (double)e.fs / (len ? len : 1);
    fprintf(f, "{\"IIAPSFrequencyResolution\":%.6g,\"IIAPSCount\":%d,", res, nk);
    json_dbl_array(f, "IIAPS", pa, nk, 1);
    fprintf(f, "\"V5APSFrequencyResolution\":%.6g,\"V5APSCount\":%d,", res, nk);
    json_dbl_array(f, "V5APS", pb, nk, 1);
    fprintf(f, "\"RFFrequencyResolution\":%.6g,\"RFCount\":%d,", res, nk);
    json_dbl_array(f, "RF", rf, nk, 1);
    fprintf(f, "\"QxyFrequencyResolution\":%.6g,\"QxyCount\":%d,", res, nk);
    json_dbl_array(f, "Qxy", q, nk, 1);
    fprintf(f, "\"VxyTimeResolution\":%d,\"VxyCount\":%d,", 1000 / e.fs, len);
    json_dbl_array(f, "Vxy", v, len, 1);
    fprintf(f, "\"PIHTimeResolution\":%d,\"PIHCount\":%d,", bin, nh);
    json_dbl_array(f, "PIH", h, nh, 0);
    fprintf(f, "}");
    json_close(f);
    free(a); free(b); free(pa); free(pb); free(rf); free(q); free(v); free(h);
    ecg_free(&e);
    return 1;
}
