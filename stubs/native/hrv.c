/* Stands for lib\unmanaged\libhrv.dll (zq_hrv_file_to_json@8) and 001's lib\unmanaged\x64\hrv.dll
 * (zq_hrv_file_to_json): reads the ECG recording file and writes the heart-rate-variability JSON that
 * 002's HrvJson reads, from the R-R intervals (ms) of the recording: their mean (ARR), SD (SDNN),
 * SD of the 5-minute means (SDANN), root mean square and SD of successive differences (rMSSD, SDSD),
 * the share of successive differences over 10..70 ms (pNNxx, %), and the power spectrum of the
 * interval series (ARP, taken as evenly spaced at the mean interval) with its total up to 0.4 Hz
 * (TP) and the 0-0.04, 0.04-0.15, 0.15-0.4 Hz bands (VLF, LF, HF; norm = share of TP - VLF in %).
 * Returns 1 when the JSON is written, 0 otherwise. */
#include <stdlib.h>
#include <math.h>
#include "ecgfile.h"

int zq_hrv_file_to_json(const char *ecg, const char *json)
{
    ecg_rec e;
    if (!ecg_read(ecg, &e)) return 0;
    FILE *f = json_open(json);
    if (!f) { ecg_free(&e); return 0; }
    int n = e.nr > 1 ? e.nr - 1 : 0, nk = n / 2 + 1, seg = 0;
    int *rr = malloc(sizeof(int) * (n + 1));
    double mean = 0, sd = 0, dsum = 0, d2 = 0, dmean = 0, dsd = 0, pnn[7] = {0}, segsum = 0, segm[1024], sdann = 0, sm = 0;
    double t = 0, tp = 0, vlf = 0, lf = 0, hf = 0, *arp = calloc(nk, sizeof(double));
    int segn = 0;
    for (int i = 0; i < n; i++) { rr[i] = (e.r[i + 1] - e.r[i]) * 1000 / e.fs; mean += (double)rr[i] / n; }
    for (int i = 0; i < n; i++) {
        sd += (rr[i] - mean) * (rr[i] - mean) / n;
        t += rr[i]; segsum += rr[i]; segn++;
        if ((t >= 300000 * (seg + 1) || i == n - 1) && seg < 1024) { segm[seg++] = segsum / segn; segsum = 0; segn = 0; }
    }
    for (int i = 0; i < seg; i++) sm += segm[i] / seg;
    for (int i = 0; i < seg; i++) sdann += (segm[i] - sm) * (segm[i] - sm) / seg;
    for (int i = 1; i < n; i++) {
        double d = rr[i] - rr[i - 1];
        dsum += d; d2 += d * d;
        for (int k = 0; k < 7; k++) if (fabs(d) > 10 * (k + 1)) pnn[k] += 100.0 / (n - 1);
    }
    if (n > 1) { dmean = dsum / (n - 1); dsd = sqrt(fmax(0, d2 / (n - 1) - dmean * dmean)); }
    for (int k = 0; k < nk && n; k++) {
        double re = 0, im = 0, hz = k / (n * mean / 1000);
        for (int i = 0; i < n; i++) { re += (rr[i] - mean) * cos(2 * M_PI * k * i / n); im -= (rr[i] - mean) * sin(2 * M_PI * k * i / n); }
        arp[k] = (re * re + im * im) / ((double)n * n);
        if (k == 0 || hz > 0.4) continue;
        tp += arp[k];
        if (hz <= 0.04) vlf += arp[k]; else if (hz <= 0.15) lf += arp[k]; else hf += arp[k];
    }
    fprintf(f, "{\"totalTime\":%d,\"totalBeat\":%d,\"ARR\":%ld,\"SDANN\":%ld,\"SDNN\":%ld,\"rMSSD\":%ld,\"SDSD\":%ld,",
            (int)(e.n * 1000LL / e.fs), e.nr, lround(mean), lround(sqrt(sdann)), lround(sqrt(sd)), n > 1 ? lround(sqrt(d2 / (n - 1))) : 0, lround(dsd));
    fprintf(f, "\"pNN10\":%.3f,\"pNN20\":%.3f,\"pNN30\":%.3f,\"pNN40\":%.3f,\"pNN50\":%.3f,\"pNN60\":%.3f,\"pNN70\":%.3f,",
            pnn[0], pnn[1], pnn[2], pnn[3], pnn[4], pnn[5], pnn[6]);
    fprintf(f, "\"TP\":%.3f,\"VLF\":%.3f,\"LF\":%.3f,\"LFnorm\":%.3f,\"HF\":%.3f,\"HFnorm\":%.3f,\"RCount\":%d,",
            tp, vlf, lf, tp > vlf ? lf * 100 / (tp - vlf) : 0, hf, tp > vlf ? hf * 100 / (tp - vlf) : 0, n);
    json_int_array(f, "RInternal", rr, n, 1);
    fprintf(f, "\"ARPCount\":%d,", n ? nk : 0);
    json_dbl_array(f, "ARP", arp, n ? nk : 0, 0);
    fprintf(f, "}");
    json_close(f);
    free(rr); free(arp);
    ecg_free(&e);
    return 1;
}
