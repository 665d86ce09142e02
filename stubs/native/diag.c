/* Stands for lib\unmanaged\libecg_measure_diag.dll (measurement and diagnosis engine, Cdecl):
 * ecgMeasureDiagVersion, ecgMeasureDiagInit/SetCfg/Deinit, ecgMeasureDiagAnalysis, ecgMeasureDiagValue.
 * The analysis finds the R peaks of the leads it is given, forms each lead's average beat (handed
 * back as avgBeat, int16 samples) and measures it: heart rate and R-R from the R-R intervals, the
 * P/QRS/T limits of the average beat (durations, PR, QT and the QTc formulas the fields are named
 * after), the frontal axes from the areas of leads I and aVF, R in V5 and S in V1, and per lead the
 * limits and the largest/smallest amplitudes. Fields it does not measure hold -32768 (no value).
 * Each detected beat is listed with its wave limits and an unknown beat type; it reports no
 * diagnosis, no Minnesota code and no critical value. */
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include "ecgfile.h"

#define NOVAL (-32768)
typedef struct { int onset, peak, termination; } wave_points;
typedef struct { int type; short *data; int dataLen; } lead_wave;
typedef struct { int leadType, beatType; short *data; int dataLen; wave_points p, qrs, t; } avg_beat;
typedef struct { int beatType; wave_points p, qrs, t; } beat;
typedef struct {
    int flags, hr, sinusRate, sinusRR, ventRate, ventRR, atrialPacePeak, ventPacePeak, pAxis, pOnset, pTerm, pDur,
        pTermV1, prInt, qrsAxis, qrsOnset, qrsTerm, qrsDur, qtInt, qtDispersion, qTc, QTcHodge, QTcBazett,
        QTcFridericia, QTcFramingham, stAxis, stDur, tAxis, tOnset, tTerm, tDur, svv4_8, svv5_8, svv6_8, svv7_8,
        svvMax, heartRateVariability, StdDevNormRRIntervals, LVHscore, LVstrain, defaultAge, defaultSex,
        defaultRace, sv1, rv5;
} global_meas;
typedef struct {
    int type, pOnset, pDur, qrsOnset, qrsDur, st80Amp, qDur, rDur, sDur, rDashDur, sDashDur, rDashDashDur,
        sDashDashDur, stDur, tOnset, tDur, pPosDur, tPosDur, qrsIntrDefl, pPosAmp, pNegAmp, ppQrsAmp, r1Amp, qAmp,
        rAmp, sAmp, rDashAmp, sDashAmp, rDashDashAmp, sDashDashAmp, stAmp, st28Amp, st38Amp, tPosAmp, tNegAmp,
        qrsArea, pArea, tArea, pMorph, tMorph, rNotches, deltaConf, stSlope, qtInterval, stmAmp, st60Amp,
        stTMidAmp, uAmp, vat;
} lead_meas;
typedef struct { char *id; int ageDays; short height, weight, sysBP, diaBP; int sex, race, drugs[1], drugsNum, clinClass[1], clinClassNum, pacemakerFlag; } patient_info;
typedef struct { int type; int *data; int dataLen; } lead_status;
#pragma pack(push, 1)
typedef struct { int leadNum; lead_meas *leadMeas; global_meas globalMeas; } measure_result;
typedef struct {
    patient_info patient;
    lead_status status;
    lead_wave *wave;
    int leadNum;
    short bradyLimit, tachyLimit;
} diag_input;
typedef struct {
    measure_result *measure; avg_beat *avgBeat; int avgBeatCount; int *diag; int diagCount;
    unsigned char *minne; int minneCount; beat *beats; int beatsCount; void *criticalValue; int criticalValueCount;
} diag_output;
typedef struct { void *printFunc; char *debugCfgFile; int fs, lsbMv, lineFreq, qtc; } diag_conf;
#pragma pack(pop)

static int fs = 1000, qtc_kind;
static measure_result result;
static lead_meas *leads;
static avg_beat *avgs;
static beat *beats;

char *ecgMeasureDiagVersion(void) { return "stand-in"; }

int ecgMeasureDiagInit(diag_conf *c) { fs = c->fs > 0 ? c->fs : 1000; qtc_kind = c->qtc; return 0; }
int ecgMeasureDiagSetCfg(diag_conf *c) { return ecgMeasureDiagInit(c); }

int ecgMeasureDiagDeinit(void)
{
    for (int i = 0; avgs && i < result.leadNum; i++) free(avgs[i].data);
    free(leads); free(avgs); free(beats);
    leads = NULL; avgs = NULL; beats = NULL;
    memset(&result, 0, sizeof result);
    return 0;
}

/* Net area of s over [a, b). */
static double area(const double *s, int a, int b) { double v = 0; for (int i = a; i < b; i++) v += s[i] - s[0]; return v; }
static int axis(const double *i1, const double *avf, int a, int b) { return (int)lround(atan2(area(avf, a, b), area(i1, a, b)) * 180 / M_PI); }

int ecgMeasureDiagAnalysis(diag_input *in, diag_output *out)
{
    ecgMeasureDiagDeinit();
    memset(out, 0, sizeof *out);
    if (in->leadNum <= 0 || !in->wave || in->wave[0].dataLen < 2) return -1;
    ecg_rec e;
    memset(&e, 0, sizeof e);
    e.leads = in->leadNum; e.fs = fs; e.n = in->wave[0].dataLen;
    e.lead = malloc(sizeof(double *) * e.leads);
    for (int k = 0; k < e.leads; k++) {
        e.lead[k] = calloc(e.n, sizeof(double));
        for (int i = 0; i < e.n && i < in->wave[k].dataLen; i++) e.lead[k][i] = in->wave[k].data[i];
    }
    ecg_prepare(&e);
    int len = e.pre + e.post, ms = 1000 / fs;
    double *x = ecg_average(&e, e.x), *y = ecg_average(&e, e.y), *z = ecg_average(&e, e.z), **a = malloc(sizeof(double *) * e.leads);
    ecg_fid d;
    ecg_fiducials(&e, x, y, z, &d);
    leads = malloc(sizeof(lead_meas) * e.leads);
    avgs = calloc(e.leads, sizeof(avg_beat));
    for (int k = 0; k < e.leads; k++) {
        a[k] = ecg_average(&e, e.lead[k]);
        lead_meas *m = &leads[k];
        for (int *f = &m->pOnset; f <= &m->vat; f++) *f = NOVAL;
        m->type = in->wave[k].type;
        m->pOnset = d.p_begin * ms; m->pDur = (d.p_end - d.p_begin) * ms;
        m->qrsOnset = d.q_begin * ms; m->qrsDur = (d.s_end - d.q_begin) * ms;
        m->tOnset = d.t_begin * ms; m->tDur = (d.t_end - d.t_begin) * ms; m->qtInterval = (d.t_end - d.q_begin) * ms;
        double rmax = 0, smin = 0, pmax = 0, pmin = 0, tmax = 0, tmin = 0;
        for (int i = d.q_begin; i <= d.s_end && i < len; i++) { rmax = fmax(rmax, a[k][i] - a[k][0]); smin = fmin(smin, a[k][i] - a[k][0]); }
        for (int i = d.p_begin; i <= d.p_end && i < len; i++) { pmax = fmax(pmax, a[k][i] - a[k][0]); pmin = fmin(pmin, a[k][i] - a[k][0]); }
        for (int i = d.t_begin; i <= d.t_end && i < len; i++) { tmax = fmax(tmax, a[k][i] - a[k][0]); tmin = fmin(tmin, a[k][i] - a[k][0]); }
        m->rAmp = (int)lround(rmax); m->sAmp = (int)lround(smin); m->ppQrsAmp = (int)lround(rmax - smin);
        m->pPosAmp = (int)lround(pmax); m->pNegAmp = (int)lround(pmin); m->tPosAmp = (int)lround(tmax); m->tNegAmp = (int)lround(tmin);
        m->stAmp = d.s_end < len ? (int)lround(a[k][d.s_end] - a[k][0]) : NOVAL;
        m->qrsArea = (int)lround(area(a[k], d.q_begin, d.s_end)); m->pArea = (int)lround(area(a[k], d.p_begin, d.p_end));
        m->tArea = (int)lround(area(a[k], d.t_begin, d.t_end));
        avg_beat *b = &avgs[k];
        b->leadType = in->wave[k].type; b->dataLen = len;
        b->data = malloc(sizeof(short) * (len ? len : 1));
        for (int i = 0; i < len; i++) b->data[i] = (short)lround(fmax(-32768, fmin(32767, a[k][i])));
        b->p = (wave_points){ d.p_begin, (d.p_begin + d.p_end) / 2, d.p_end };
        b->qrs = (wave_points){ d.q_begin, d.r, d.s_end };
        b->t = (wave_points){ d.t_begin, (d.t_begin + d.t_end) / 2, d.t_end };
    }
    global_meas *g = &result.globalMeas;
    for (int *f = &g->flags; f <= &g->rv5; f++) *f = NOVAL;
    int rr = (int)lround(e.rr * ms), qt = (d.t_end - d.q_begin) * ms, hr = ecg_hr(&e);
    g->flags = 0; g->hr = g->sinusRate = g->ventRate = hr; g->sinusRR = g->ventRR = rr;
    g->pOnset = d.p_begin * ms; g->pTerm = d.p_end * ms; g->pDur = (d.p_end - d.p_begin) * ms; g->prInt = (d.q_begin - d.p_begin) * ms;
    g->qrsOnset = d.q_begin * ms; g->qrsTerm = d.s_end * ms; g->qrsDur = (d.s_end - d.q_begin) * ms;
    g->tOnset = d.t_begin * ms; g->tTerm = d.t_end * ms; g->tDur = (d.t_end - d.t_begin) * ms; g->qtInt = qt;
    if (rr > 0) {
        g->QTcHodge = (int)lround(qt + 1.75 * (hr - 60));
        g->QTcBazett = (int)lround(qt / sqrt(rr / 1000.0));
        g->QTcFridericia = (int)lround(qt / cbrt(rr / 1000.0));
        g->QTcFramingham = (int)lround(qt + 154 * (1 - rr / 1000.0));
        int q[] = { g->QTcHodge, g->QTcBazett, g->QTcFridericia, g->QTcFramingham };
        g->qTc = qtc_kind >= 0 && qtc_kind < 4 ? q[qtc_kind] : NOVAL;
    }
    if (e.leads >= 6) {
        g->pAxis = axis(a[0], a[5], d.p_begin, d.p_end);
        g->qrsAxis = axis(a[0], a[5], d.q_begin, d.s_end);
        g->tAxis = axis(a[0], a[5], d.t_begin, d.t_end);
    }
    if (e.leads >= 12) { g->rv5 = leads[10].rAmp; g->sv1 = -leads[6].sAmp; }
    result.leadNum = e.leads;
    result.leadMeas = leads;
    beats = malloc(sizeof(beat) * (e.nr ? e.nr : 1));
    for (int i = 0; i < e.nr; i++) {
        int o = e.r[i] - e.pre;
        beats[i] = (beat){ 0, { o + d.p_begin, o + (d.p_begin + d.p_end) / 2, o + d.p_end }, { o + d.q_begin, e.r[i], o + d.s_end },
                           { o + d.t_begin, o + (d.t_begin + d.t_end) / 2, o + d.t_end } };
    }
    out->measure = &result;
    out->avgBeat = avgs; out->avgBeatCount = e.leads;
    out->beats = beats; out->beatsCount = e.nr;
    for (int k = 0; k < e.leads; k++) free(a[k]);
    free(a); free(x); free(y); free(z);
    ecg_free(&e);
    return 0;
}

int ecgMeasureDiagValue(int diagValue, unsigned char *leadNameMerge, int *validLen)
{
    (void)diagValue;
    leadNameMerge[0] = 0;
    *validLen = 0;
    return 0;
}
