/* Stands for lib\unmanaged\librhy.dll (rhythm analysis, Cdecl): ecgRhythmAnalysisVersion (malloc'd
 * string), ecgRhythmAnalysisInit/Deinit, doRhythmAnalysis. It finds the R peaks of the one lead it
 * is given (int32 samples) and writes the R-R intervals (ms) into the caller's buffer (up to
 * rrCount, then sets rrCount to the number written) with the heart rate, largest, smallest and
 * mean R-R, their standard deviation and the deviation against the mean (variation). */
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include "ecgfile.h"

typedef struct { void *printFunc; char *debugCfgFile; int fs, lsbMv; } rhythm_conf;
typedef struct { short type; int *data; int dataLen; } rhythm_input;
typedef struct { int hr, maxRR, minRR, avgRR; float stdRR, variation; int *rr; int rrCount; } rhythm_output;

static int fs = 1000;

char *ecgRhythmAnalysisVersion(void) { return strdup("stand-in"); }
int ecgRhythmAnalysisInit(rhythm_conf *c) { fs = c->fs > 0 ? c->fs : 1000; return 0; }
int ecgRhythmAnalysisDeinit(void) { return 0; }

int doRhythmAnalysis(rhythm_input *in, rhythm_output *out)
{
    if (!in->data || in->dataLen < 2) return -1;
    ecg_rec e;
    memset(&e, 0, sizeof e);
    e.leads = 1; e.fs = fs; e.n = in->dataLen;
    e.lead = malloc(sizeof(double *));
    e.lead[0] = malloc(sizeof(double) * e.n);
    for (int i = 0; i < e.n; i++) e.lead[0][i] = in->data[i];
    ecg_prepare(&e);
    int n = 0, cap = out->rrCount;
    double sum = 0, sq = 0;
    out->maxRR = 0; out->minRR = 0;
    for (int i = 1; i < e.nr; i++) {
        int rr = (e.r[i] - e.r[i - 1]) * 1000 / fs;
        if (out->rr && n < cap) out->rr[n] = rr;
        if (!n || rr > out->maxRR) out->maxRR = rr;
        if (!n || rr < out->minRR) out->minRR = rr;
        sum += rr; sq += (double)rr * rr; n++;
    }
    out->avgRR = n ? (int)lround(sum / n) : 0;
    out->hr = n ? (int)lround(60000.0 * n / sum) : 0;
    out->stdRR = n ? (float)sqrt(fmax(0, sq / n - (sum / n) * (sum / n))) : 0;
    out->variation = n ? out->stdRR / (float)(sum / n) : 0;
    out->rrCount = n < cap ? n : cap;
    ecg_free(&e);
    return 0;
}
