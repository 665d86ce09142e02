/* Stands for lib\unmanaged\libtecg.dll (zq_tecg_file_to_json@8) and 001's lib\unmanaged\x64\tecg.dll
 * (zq_tecg_file_to_json): reads the ECG recording file and writes the JSON that 002's TvcgJson
 * reads: the X/Y/Z leads of the whole recording (formed from the twelve leads). Returns 1 when the
 * JSON is written, 0 otherwise. */
#include <math.h>
#include "ecgfile.h"

static void shorts(FILE *f, const char *name, const double *v, int n, int comma)
{
    fprintf(f, "\"%s\":[", name);
    for (int i = 0; i < n; i++) fprintf(f, i ? ",%ld" : "%ld", lround(fmax(-32768, fmin(32767, v[i]))));
    fprintf(f, comma ? "]," : "]");
}

int zq_tecg_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    fprintf(f, "{\"vcgLen\":%d,", e.n);
    shorts(f, "vcgX", e.x, e.n, 1);
    shorts(f, "vcgY", e.y, e.n, 1);
    shorts(f, "vcgZ", e.z, e.n, 0);
    fprintf(f, "}");
    json_close(f);
    ecg_free(&e);
    return 1;
}
