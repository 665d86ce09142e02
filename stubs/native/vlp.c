/* Stands for lib\unmanaged\libvlp.dll (zq_vlp_file_to_json@8) and 001's lib\unmanaged\x64\vlp.dll
 * (zq_vlp_file_to_json): reads the ECG recording file and writes the late-potential JSON that 002's
 * VlpJson reads, from the recording's own samples: beats found and averaged, R positions, the X/Y/Z
 * leads and their average beat with its wave limits, and the magnitude (mV) of the average beat's
 * X/Y/Z after a high-pass (minus a 25 ms moving mean), its QRS time and the mean level (uV) before
 * the P wave as noise. Returns 1 when the JSON is written, 0 otherwise. */
#include <stdlib.h>
#include <math.h>
#include "ecgfile.h"

static double *highpass(const double *v, int n, int w)
{
    double *o = malloc(sizeof(double) * (n ? n : 1));
    for (int i = 0; i < n; i++) {
        double s = 0;
        int c = 0;
        for (int j = i - w / 2; j <= i + w / 2; j++) if (j >= 0 && j < n) { s += v[j]; c++; }
        o[i] = v[i] - s / c;
    }
    return o;
}

int zq_vlp_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    int len = e.pre + e.post, w = e.fs / 40;
    double *x = ecg_average(&e, e.x), *y = ecg_average(&e, e.y), *z = ecg_average(&e, e.z);
    double *fx = highpass(x, len, w), *fy = highpass(y, len, w), *fz = highpass(z, len, w);
    double *m = malloc(sizeof(double) * (len ? len : 1)), noise = 0;
    for (int i = 0; i < len; i++) m[i] = sqrt(fx[i] * fx[i] + fy[i] * fy[i] + fz[i] * fz[i]) / 1000;
    ecg_fid d, fd;
    ecg_fiducials(&e, x, y, z, &d);
    ecg_fiducials(&e, fx, fy, fz, &fd);
    for (int i = 0; i < d.p_begin; i++) noise += m[i] * 1000 / d.p_begin;
    fprintf(f, "{\"beatCount\":%d,\"usedBeatCount\":%d,\"qrsTime\":%d,\"filterQrsTime\":%d,\"noiseLevel\":%.3f,"
            "\"pBegin\":%d,\"pEnd\":%d,\"qBegin\":%d,\"sEnd\":%d,\"tBegin\":%d,\"tEnd\":%d,\"rNumber\":%d,",
            e.nr, e.used, (d.s_end - d.q_begin) * 1000 / e.fs, (fd.s_end - fd.q_begin) * 1000 / e.fs, noise,
            d.p_begin, d.p_end, d.q_begin, d.s_end, d.t_begin, d.t_end, e.nr);
    json_int_array(f, "rPos", e.r, e.nr, 1);
    fprintf(f, "\"vcgLen\":%d,", e.n);
    json_round_array(f, "vcgX", e.x, e.n, 1);
    json_round_array(f, "vcgY", e.y, e.n, 1);
    json_round_array(f, "vcgZ", e.z, e.n, 1);
    fprintf(f, "\"averageBeatLen\":%d,", len);
    json_round_array(f, "averageBeatX", x, len, 1);
    json_round_array(f, "averageBeatY", y, len, 1);
    json_round_array(f, "averageBeatZ", z, len, 1);
    fprintf(f, "\"superimposeLen\":%d,", len);
    json_dbl_array(f, "superimpose", m, len, 0);
    fprintf(f, "}");
    json_close(f);
    free(x); free(y); free(z); free(fx); free(fy); free(fz); free(m);
    ecg_free(&e);
    return 1;
}
