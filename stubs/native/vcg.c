/* Stands for lib\unmanaged\libvcg.dll (zq_vcg_file_to_json@8) and 001's lib\unmanaged\x64\vector.dll
 * (zq_vcg_file_to_json): reads the ECG recording file and writes the vector-ECG JSON that 002's
 * VcgJson reads, from the recording's own samples: heart rate from the R-R intervals, the average
 * beat of X/Y/Z and its wave limits, per plane the loop points (a, b, magnitude, angle in degrees,
 * swept area) and the points where the loop turns the other way, and per point the spatial vector
 * (x, y, z, magnitude, azimuth, elevation). Returns 1 when the JSON is written, 0 otherwise. */
#include <stdlib.h>
#include <math.h>
#include "ecgfile.h"

static void plane(FILE *f, const char *name, const double *a, const double *b, int n, int comma)
{
    fprintf(f, "\"%s\":[", name);
    for (int i = 0; i < n; i++) {
        double area = i ? (a[i - 1] * b[i] - b[i - 1] * a[i]) / 2 : 0;
        fprintf(f, "%s%.6g,%.6g,%ld,%ld,%.6g", i ? "," : "", a[i], b[i], lround(hypot(a[i], b[i])),
                lround(atan2(b[i], a[i]) * 180 / M_PI), area);
    }
    fprintf(f, comma ? "]," : "]");
}

static void turns(FILE *f, const char *name, const double *a, const double *b, int n, int comma)
{
    int *t = malloc(sizeof(int) * (n + 1)), c = 0, last = 0;
    for (int i = 1; i < n; i++) {
        double area = a[i - 1] * b[i] - b[i - 1] * a[i];
        int sign = area > 0 ? 1 : area < 0 ? -1 : 0;
        if (sign && last && sign != last) t[c++] = i;
        if (sign) last = sign;
    }
    json_int_array(f, name, t, c, comma);
    free(t);
}

int zq_vcg_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    int len = e.pre + e.post;
    double *x = ecg_average(&e, e.x), *y = ecg_average(&e, e.y), *z = ecg_average(&e, e.z);
    ecg_fid d;
    ecg_fiducials(&e, x, y, z, &d);
    fprintf(f, "{\"hr\":%d,\"fs\":%d,\"p_begin\":%d,\"p_end\":%d,\"q_begin\":%d,\"s_end\":%d,\"t_begin\":%d,\"t_end\":%d,\"xyzEachLen\":%d,",
            ecg_hr(&e), e.fs, d.p_begin, d.p_end, d.q_begin, d.s_end, d.t_begin, d.t_end, len);
    fprintf(f, "\"axises\":{");
    json_round_array(f, "X", x, len, 1);
    json_round_array(f, "Y", y, len, 1);
    json_round_array(f, "Z", z, len, 0);
    fprintf(f, "},\"plans\":{");
    plane(f, "X-Y", x, y, len, 1);
    plane(f, "X-Z", x, z, len, 1);
    plane(f, "Z-Y", z, y, len, 0);
    fprintf(f, "},\"crosses\":{");
    turns(f, "X-Y", x, y, len, 1);
    turns(f, "X-Z", x, z, len, 1);
    turns(f, "Z-Y", z, y, len, 0);
    fprintf(f, "},\"space\":[");
    for (int i = 0; i < len; i++)
        fprintf(f, "%s%ld,%ld,%ld,%ld,%ld,%ld", i ? "," : "", lround(x[i]), lround(y[i]), lround(z[i]),
                lround(sqrt(x[i] * x[i] + y[i] * y[i] + z[i] * z[i])), lround(atan2(z[i], x[i]) * 180 / M_PI),
                lround(atan2(y[i], hypot(x[i], z[i])) * 180 / M_PI));
    fprintf(f, "]}");
    json_close(f);
    free(x); free(y); free(z);
    ecg_free(&e);
    return 1;
}
