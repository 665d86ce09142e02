/*
 * Stand-in for the iMAC ECG acquisition device, the network front end that 005 comm/ImacClient
 * reads over TCP and that 010 Broadcast finds with a UDP scan. The device cannot be had here.
 *
 *   imac-device [seconds [serial]]      (default 600 s, serial "IMAC0001")
 *
 * TCP 127.0.0.1:9998 (ImacClient's fixed port): after the command "@CTC0" (start output) it
 * streams 1000 frames a second until "@CTC1" (stop output) or the connection closes. A frame is
 * AA BB, 14 int16 little-endian samples (I, II, V1-V9, V3R, V4R, V5R, in microvolts: 1000 per mV)
 * and a uint16 little-endian status word, 0 = all leads on. The waveform is a generated P-QRS-T
 * beat at 75 beats a minute. A new connection replaces the previous one.
 * UDP port 6000 (all addresses, as the scan is a broadcast): the scan "<,100,>" is answered to
 * the sender's port 6001 with
 *   <,100,devType,sn,institutionName,softwareVersion,ipAddress,wifiIpAddress,usageStatus,>
 * (the fields of 010 ImacDevice; usageStatus 1 while a client is connected, else 0).
 * It stops by itself after the given number of seconds, or when killed.
 */
#include <arpa/inet.h>
#include <math.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define TCP_PORT 9998
#define SCAN_PORT 6000
#define SCAN_REPLY_PORT 6001
#define LEADS 14
#define RR_MS 800 /* 75 beats a minute at 1000 samples a second */

/* P, Q, R, S, T amplitudes in microvolts for I, II, V1-V9, V3R, V4R, V5R */
static const double amp[LEADS][5] = {
    {80, -50, 700, -100, 200},   {150, -80, 1200, -200, 300}, {60, 0, 250, -900, 100},
    {60, 0, 500, -1300, 400},    {60, 0, 900, -800, 450},     {80, -50, 1400, -400, 400},
    {80, -80, 1300, -200, 300},  {70, -80, 1000, -100, 250},  {60, -60, 800, -80, 200},
    {50, -50, 600, -60, 150},    {40, -40, 450, -50, 120},    {50, 0, 200, -700, 50},
    {50, 0, 200, -550, 50},      {50, 0, 200, -450, 50}};
/* centre and width (ms) of each wave within the beat */
static const double wave_at[5] = {140, 275, 300, 325, 580};
static const double wave_width[5] = {20, 8, 10, 10, 40};

static short beat[RR_MS][LEADS];

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000L;
}

static void make_beat(void)
{
    for (int t = 0; t < RR_MS; t++)
        for (int l = 0; l < LEADS; l++) {
            double v = 0;
            for (int w = 0; w < 5; w++) {
                double d = (t - wave_at[w]) / wave_width[w];
                v += amp[l][w] * exp(-0.5 * d * d);
            }
            beat[t][l] = (short)lround(v);
        }
}

static void put_frame(unsigned char *f, long n)
{
    const short *s = beat[n % RR_MS];
    f[0] = 0xAA;
    f[1] = 0xBB;
    for (int l = 0; l < LEADS; l++) {
        f[2 + 2 * l] = (unsigned char)(s[l] & 0xFF);
        f[3 + 2 * l] = (unsigned char)((unsigned short)s[l] >> 8);
    }
    f[30] = 0; /* status word: all leads on */
    f[31] = 0;
}

int main(int argc, char **argv)
{
    long seconds = argc > 1 ? atol(argv[1]) : 600;
    const char *serial = argc > 2 ? argv[2] : "IMAC0001";
    int one = 1;
    make_beat();

    int lfd = socket(AF_INET, SOCK_STREAM, 0);
    struct sockaddr_in a = {0};
    a.sin_family = AF_INET;
    a.sin_port = htons(TCP_PORT);
    a.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    setsockopt(lfd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    if (bind(lfd, (struct sockaddr *)&a, sizeof a) < 0 || listen(lfd, 1) < 0) {
        perror("imac-device: tcp 127.0.0.1:9998");
        return 1;
    }
    int ufd = socket(AF_INET, SOCK_DGRAM, 0);
    struct sockaddr_in u = {0};
    u.sin_family = AF_INET;
    u.sin_port = htons(SCAN_PORT);
    u.sin_addr.s_addr = htonl(INADDR_ANY);
    setsockopt(ufd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    if (bind(ufd, (struct sockaddr *)&u, sizeof u) < 0) {
        perror("imac-device: udp 6000");
        return 1;
    }
    printf("imac-device: tcp 127.0.0.1:%d, scan udp %d, %ld s\n", TCP_PORT, SCAN_PORT, seconds);
    fflush(stdout);

    long end = now_ms() + seconds * 1000L;
    int cfd = -1, streaming = 0;
    long start = 0, sent = 0;
    char cmd[64];
    size_t cmdlen = 0;
    while (now_ms() < end) {
        struct pollfd p[3] = {{lfd, POLLIN, 0}, {ufd, POLLIN, 0}, {cfd, POLLIN, 0}};
        poll(p, cfd >= 0 ? 3 : 2, 10);

        if (p[0].revents & POLLIN) {
            int n = accept(lfd, NULL, NULL);
            if (n >= 0) {
                if (cfd >= 0)
                    close(cfd);
                cfd = n;
                streaming = 0;
                cmdlen = 0;
            }
        }
        if (p[1].revents & POLLIN) {
            char msg[256];
            struct sockaddr_in from;
            socklen_t fl = sizeof from;
            ssize_t n = recvfrom(ufd, msg, sizeof msg - 1, 0, (struct sockaddr *)&from, &fl);
            if (n > 0) {
                msg[n] = 0;
                if (strcmp(msg, "<,100,>") == 0) {
                    char reply[256];
                    int len = snprintf(reply, sizeof reply, "<,100,iMAC,%s,,1.0,127.0.0.1,,%d,>", serial, cfd >= 0);
                    from.sin_port = htons(SCAN_REPLY_PORT);
                    sendto(ufd, reply, len, 0, (struct sockaddr *)&from, sizeof from);
                }
            }
        }
        if (cfd >= 0 && (p[2].revents & (POLLIN | POLLHUP | POLLERR))) {
            ssize_t n = recv(cfd, cmd + cmdlen, sizeof cmd - 1 - cmdlen, 0);
            if (n <= 0) {
                close(cfd);
                cfd = -1;
                streaming = 0;
            } else {
                cmdlen += n;
                cmd[cmdlen] = 0;
                char *c;
                while ((c = strstr(cmd, "@CTC")) != NULL && c[4] != 0) {
                    if (c[4] == '0' && !streaming) {
                        streaming = 1;
                        start = now_ms();
                        sent = 0;
                    } else if (c[4] == '1') {
                        streaming = 0;
                    }
                    memmove(cmd, c + 5, strlen(c + 5) + 1);
                    cmdlen = strlen(cmd);
                }
                if (cmdlen > sizeof cmd / 2) { /* keep only a tail that may begin a command */
                    memmove(cmd, cmd + cmdlen - 4, 5);
                    cmdlen = 4;
                }
            }
        }
        if (cfd >= 0 && streaming) {
            long due = now_ms() - start - sent;
            if (due > 1000) { /* fell behind by over a second: drop the backlog */
                sent += due - 1000;
                due = 1000;
            }
            unsigned char buf[1000 * 32];
            for (long i = 0; i < due; i++)
                put_frame(buf + 32 * i, sent + i);
            if (due > 0 && send(cfd, buf, (size_t)due * 32, MSG_NOSIGNAL) < 0) {
                close(cfd);
                cfd = -1;
                streaming = 0;
            }
            sent += due;
        }
    }
    if (cfd >= 0)
        close(cfd);
    return 0;
}
