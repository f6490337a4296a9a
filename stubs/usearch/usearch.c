/*
 * Replacement for the module vendor's native search library (USearch.dll), which cannot be had.
 * It holds only the calls lib.UdpHelper makes. The search command is sent to the address in the
 * setting USEARCH_BROADCAST_IP (127.0.0.1 when unset), never to the address passed in; each module
 * answers with one line "name,alias,ip,mask,gateway,mac,dhcp".
 * Build: gcc -shared -fPIC -o libUSearch.so usearch.c
 */
#include <arpa/inet.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#define MAX_MODULES 256

typedef struct {
    char name[64], alias[64], ip[32], mask[32], gate[32], mac[32];
    int dhcp;
} module_t;

static int sock = -1;
static unsigned long long timeout_ms = 3000;
static long long started_ms;
static int searching;
static module_t found[MAX_MODULES];
static int found_count;

static long long now_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return (long long)tv.tv_sec * 1000 + tv.tv_usec / 1000;
}

int USearch_Init(int port)
{
    struct sockaddr_in addr;
    memset(&addr, 0, sizeof addr);
    addr.sin_family = AF_INET;
    addr.sin_port = htons(port);
    addr.sin_addr.s_addr = htonl(INADDR_ANY);
    sock = socket(AF_INET, SOCK_DGRAM, 0);
    if (sock < 0 || bind(sock, (struct sockaddr *)&addr, sizeof addr) < 0) {
        if (sock >= 0) close(sock);
        sock = -1;
        return -1;
    }
    fcntl(sock, F_SETFL, fcntl(sock, F_GETFL) | O_NONBLOCK);
    return 0;
}

int USearch_SetOptions(unsigned long long timeout, int find_number)
{
    (void)find_number;
    timeout_ms = timeout;
    return 0;
}

int USearch_BroadcastStart(const char *ip, int port, const char *command)
{
    char drain[512];
    const char *target = getenv("USEARCH_BROADCAST_IP");
    struct sockaddr_in to;
    (void)ip;
    if (sock < 0) return -1;
    /* Answers left from an earlier search are dropped. */
    while (recv(sock, drain, sizeof drain, 0) > 0) {
    }
    memset(&to, 0, sizeof to);
    to.sin_family = AF_INET;
    to.sin_port = htons(port);
    if (inet_pton(AF_INET, target && *target ? target : "127.0.0.1", &to.sin_addr) != 1) return -1;
    if (sendto(sock, command, strlen(command), 0, (struct sockaddr *)&to, sizeof to) < 0) return -1;
    found_count = 0;
    started_ms = now_ms();
    searching = 1;
    return 0;
}

int USearch_BroadcastStop(void)
{
    searching = 0;
    return 0;
}

static void copy_field(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src ? src : "");
}

/* Reads the answers that have come, without waiting, and returns how many modules answered. */
int USearch_GetCount(void)
{
    char buf[512];
    ssize_t n;
    while (sock >= 0 && found_count < MAX_MODULES && (n = recv(sock, buf, sizeof buf - 1, 0)) > 0) {
        module_t *m = &found[found_count];
        char *fields[7] = {0};
        char *rest = buf;
        int i;
        buf[n] = 0;
        buf[strcspn(buf, "\r\n")] = 0;
        for (i = 0; i < 7; i++) fields[i] = strsep(&rest, ",");
        if (!fields[6]) continue;
        copy_field(m->name, sizeof m->name, fields[0]);
        copy_field(m->alias, sizeof m->alias, fields[1]);
        copy_field(m->ip, sizeof m->ip, fields[2]);
        copy_field(m->mask, sizeof m->mask, fields[3]);
        copy_field(m->gate, sizeof m->gate, fields[4]);
        copy_field(m->mac, sizeof m->mac, fields[5]);
        m->dhcp = atoi(fields[6]);
        found_count++;
    }
    return found_count;
}

/* index is 1-based; the sizes are those of the buffers lib.UdpHelper hands in. */
int USearch_GetModuleInfo(int index, char *name, char *alias, char *ip, char *mask, char *gate, char *mac, int *dhcp)
{
    module_t *m;
    if (index < 1 || index > found_count) return -1;
    m = &found[index - 1];
    copy_field(name, 30, m->name);
    copy_field(alias, 40, m->alias);
    copy_field(ip, 20, m->ip);
    copy_field(mask, 20, m->mask);
    copy_field(gate, 20, m->gate);
    copy_field(mac, 20, m->mac);
    *dhcp = m->dhcp;
    return 0;
}

/* 1 while the search runs, 0 once its timeout has passed. */
int USearch_GetState(void)
{
    return searching && now_ms() - started_ms < (long long)timeout_ms ? 1 : 0;
}
