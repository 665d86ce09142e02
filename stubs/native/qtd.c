/* Stands for lib\unmanaged\libqtd.dll (zq_qtd_file_to_json@8) and 001's lib\unmanaged\x64\qtd.dll
 * (zq_qtd_file_to_json): reads the ECG recording file and writes the QT-dispersion JSON that 002's
 * QtdJson reads, from the recording's own samples: heart rate and R-R (ms) from the R peaks, the QRS
 * onset of the X/Y/Z average beat and the T end of each lead's average beat, the QT of each lead
 * (QTc = QT / sqrt(RR in s)), their largest, smallest, spread (d), spread against R-R in percent
 * (QTdr), largest spread of neighbouring leads (AdQTd), standard deviation (SD) and SD against the
 * mean in percent (C). Positions are in samples of the average beat, whose window starts at
 * rangeStart in the recording. Returns 1 when the JSON is written, 0 otherwise. */
#include <stdlib.h>
#include <math.h>
#include "ecgfile.h"

static void stats(const double *v, int n, double *max, double *min, double *sd, double *cv)
{
    double s = 0, s2 = 0;
    *max = -1e9; *min = 1e9;
    for (int i = 0; i < n; i++) { s += v[i]; if (v[i] > *max) *max = v[i]; if (v[i] < *min) *min = v[i]; }
    for (int i = 0; i < n; i++) s2 += (v[i] - s / n) * (v[i] - s / n);
    *sd = sqrt(s2 / n);
    *cv = s ? *sd * 100 / (s / n) : 0;
}

int zq_qtd_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    int nl = e.leads < 12 ? e.leads : 12, rr = (int)lround(e.rr * 1000 / e.fs), start = 0, ad = 0;
    double *x = ecg_average(&e, e.x), *y = ecg_average(&e, e.y), *z = ecg_average(&e, e.z);
    double qt[12], qtc[12], mx, mn, sd, cv, cmx, cmn, csd, ccv;
    int qpos[12], tpos[12];
    ecg_fid d, l;
    ecg_fiducials(&e, x, y, z, &d);
    for (int k = 0; k < nl; k++) {
        double *a = ecg_average(&e, e.lead[k]);
        ecg_fiducials(&e, a, NULL, NULL, &l);
        qpos[k] = d.q_begin;
        tpos[k] = l.t_end;
        qt[k] = (l.t_end - d.q_begin) * 1000.0 / e.fs;
        qtc[k] = rr ? qt[k] / sqrt(rr / 1000.0) : qt[k];
        if (k && abs((int)lround(qt[k] - qt[k - 1])) > ad) ad = abs((int)lround(qt[k] - qt[k - 1]));
        free(a);
    }
    stats(qt, nl, &mx, &mn, &sd, &cv);
    stats(qtc, nl, &cmx, &cmn, &csd, &ccv);
    for (int i = 0; i < e.nr; i++) if (e.r[i] - e.pre >= 0) { start = e.r[i] - e.pre; break; }
    fprintf(f, "{\"HR\":%d,\"RR\":%d,\"QTmax\":%ld,\"QTmin\":%ld,\"QTd\":%ld,\"QTcmax\":%ld,\"QTcmin\":%ld,\"QTcd\":%ld,"
            "\"QTdr\":%ld,\"AdQTd\":%d,\"SDQT\":%.3f,\"CQTd\":%.3f,\"SDQTc\":%.3f,\"CQTcd\":%.3f,\"rNumber\":%d,",
            ecg_hr(&e), rr, lround(mx), lround(mn), lround(mx - mn), lround(cmx), lround(cmn), lround(cmx - cmn),
            rr ? lround((mx - mn) * 100 / rr) : 0, ad, sd, cv, csd, ccv, e.nr);
    json_int_array(f, "rPos", e.r, e.nr, 1);
    fprintf(f, "\"rangeStart\":%d,\"rangeEnd\":%d,\"qPosNumber\":%d,", start, start + e.pre + e.post, nl);
    json_int_array(f, "qPos", qpos, nl, 1);
    fprintf(f, "\"tPosNumber\":%d,", nl);
    json_int_array(f, "tPos", tpos, nl, 0);
    fprintf(f, "}");
    json_close(f);
    free(x); free(y); free(z);
    ecg_free(&e);
    return 1;
}
