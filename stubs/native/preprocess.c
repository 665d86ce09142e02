/* Stands for lib\unmanaged\libpreprocess_external_release.dll (ECG preprocessing, Cdecl), the
 * functions the workstation calls: ecgPreprocessInit/Denit, ecgPreprocessSetFilter/SetQrsMode/
 * SetPaceFilter/SetPaceInhib, ecgPreprocessDoPreprocess, getCurTotalDelay, getCurHeartRate,
 * getCurFilterSetting. Each frame of 15 ints (status word, I, II, then the chest electrodes) gives
 * 19 ints: the status word, I, II, the limb leads derived from them (III = II - I,
 * aVR = -(I + II) / 2, aVL = I - II / 2, aVF = II - I / 2) and the chest leads passed through.
 * It filters nothing (so the delay is 0) and keeps the filter names it is given. The heart rate
 * comes from the interval between the last two R peaks of lead II. The callbacks in the
 * configuration are not called. */
#include <stdlib.h>
#include <string.h>
#include <math.h>

typedef struct { int fs, lsbMv, paceFilter, paceInhib, paceRemoveMs; } preprocess_conf; /* leading ints only */

static int fs = 1000, hr, last_r = -1, cand = -1, above;
static long count;
static double base, amp, cand_amp;
static char filt[3][64];

int ecgPreprocessInit(preprocess_conf *conf)
{
    fs = conf->fs > 0 ? conf->fs : 1000;
    hr = 0; last_r = -1; cand = -1; above = 0; count = 0; base = 0; amp = 0;
    return 0;
}

int ecgPreprocessDenit(void) { return 0; }
int ecgPreprocessSetQrsMode(const char *mode) { (void)mode; return 0; }
int ecgPreprocessSetPaceFilter(int on) { (void)on; return 0; }
int ecgPreprocessSetPaceInhib(int on) { (void)on; return 0; }
int getCurTotalDelay(void) { return 0; }
int getCurHeartRate(void) { return hr; }

int ecgPreprocessSetFilter(const char *b, const char *line, const char *emg)
{
    const char *v[3] = { b, line, emg };
    for (int i = 0; i < 3; i++) { strncpy(filt[i], v[i] ? v[i] : "", 63); filt[i][63] = 0; }
    return 0;
}

void getCurFilterSetting(char *b, char *line, char *emg)
{
    strcpy(b, filt[0]); strcpy(line, filt[1]); strcpy(emg, filt[2]);
}

/* R peaks of lead II: the largest deviation from a running baseline while it stays above 0.6 of
 * a slowly decaying peak level, at least 200 ms after the previous one. */
static void track(int v)
{
    base += (v - base) / (count ? (count < fs ? count : fs) : 1);
    double a = fabs(v - base);
    amp = fmax(a, amp * (1 - 1.0 / (4 * fs)));
    if (a > 0.6 * amp && amp > 0 && (last_r < 0 || count - last_r > fs / 5)) {
        if (!above || a > cand_amp) { cand = (int)count; cand_amp = a; }
        above = 1;
    } else if (above) {
        if (last_r >= 0 && cand > last_r) hr = (int)lround(60.0 * fs / (cand - last_r));
        last_r = cand;
        above = 0;
    }
    count++;
}

int ecgPreprocessDoPreprocess(int frameCount, const int *in, int *out)
{
    for (int f = 0; f < frameCount; f++) {
        const int *i = in + f * 15;
        int *o = out + f * 19;
        o[0] = i[0];
        o[1] = i[1];
        o[2] = i[2];
        o[3] = i[2] - i[1];
        o[4] = (i[1] + i[2]) / -2;
        o[5] = i[1] - i[2] / 2;
        o[6] = i[2] - i[1] / 2;
        for (int k = 3; k < 15; k++) o[k + 4] = i[k];
        track(i[2]);
    }
    return 0;
}
