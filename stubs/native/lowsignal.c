/* Stands for lib\unmanaged\LOWSIGNALFILTER.dll (weak-signal monitor, Cdecl): the samples of each
 * lead are gathered over windows of the duration threshold; a lead is weak when its peak-to-peak
 * value in the last full window stays under the threshold. adjust_measurement_monitor_total_lead
 * returns 1 (weak signal) when every lead that is on was weak in its last window, else 0. */
#define MAXLEADS 32

static int fs = 1000, nlead = 8, window = 2000;
static unsigned short pp_thre, dur_ms = 2000;
static int count[MAXLEADS], lo[MAXLEADS], hi[MAXLEADS], weak[MAXLEADS], off[MAXLEADS], seen[MAXLEADS];

void adjust_measurement_monitor_init(int sample_rate, int real_lead_num)
{
    fs = sample_rate > 0 ? sample_rate : 1000;
    nlead = real_lead_num > 0 && real_lead_num <= MAXLEADS ? real_lead_num : MAXLEADS;
    window = fs * dur_ms / 1000;
    for (int i = 0; i < MAXLEADS; i++) count[i] = weak[i] = off[i] = seen[i] = 0;
}

int set_adjust_measurement_pp_thre(unsigned short v) { pp_thre = v; return 0; }
int set_adjust_measurement_duration_thre(unsigned short ms) { dur_ms = ms; window = fs * ms / 1000; return 0; }

void adjust_measurement_monitor_single_lead(int v, unsigned char lead, int is_leadoff)
{
    if (lead >= nlead) return;
    off[lead] = is_leadoff;
    if (count[lead] == 0 || v < lo[lead]) lo[lead] = v;
    if (count[lead] == 0 || v > hi[lead]) hi[lead] = v;
    if (++count[lead] >= (window > 0 ? window : 1)) {
        weak[lead] = hi[lead] - lo[lead] < pp_thre;
        seen[lead] = 1;
        count[lead] = 0;
    }
}

int adjust_measurement_monitor_total_lead(void)
{
    int on = 0;
    for (int i = 0; i < nlead; i++) {
        if (off[i]) continue;
        if (!seen[i] || !weak[i]) return 0;
        on++;
    }
    return on > 0;
}
