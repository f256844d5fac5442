/* Stand-in for the hosting page's JavaScript library (JSlibCaller's [DllImport("__Internal")]): each call prints one line. */
#include <stdint.h>
#include <stdio.h>

/* A C# decimal as the runtime passes it: the 96-bit integer, its scale and its sign. */
typedef struct { uint16_t reserved; uint8_t scale; uint8_t sign; uint32_t hi; uint64_t lo; } Decimal;

static const char *dec(Decimal d, char *out)
{
    unsigned __int128 v = ((unsigned __int128)d.hi << 64) | d.lo;
    char digits[40];
    int n = 0;
    do { digits[n++] = (char)('0' + (int)(v % 10)); v /= 10; } while (v || n <= d.scale);
    char *p = out;
    if (d.sign) *p++ = '-';
    while (n) { *p++ = digits[--n]; if (n == d.scale && n) *p++ = '.'; }
    *p = 0;
    return out;
}

static const char *s(const char *v) { return v ? v : "null"; }
/* A host may also take each line (the tests do): SetPageListener(callback). */
static void (*listener)(const char *line);
void SetPageListener(void (*callback)(const char *line)) { listener = callback; }
#define SAY(...) do { char line[4096]; snprintf(line, sizeof line, "[page] " __VA_ARGS__); puts(line); fflush(stdout); if (listener) listener(line); } while (0)

void OnAppFrameReady(const char *gameCode, const char *lang) { SAY("OnAppFrameReady(%s, %s)", s(gameCode), s(lang)); }
void GameDataLoaded(const char *gameCode, const char *lang) { SAY("GameDataLoaded(%s, %s)", s(gameCode), s(lang)); }
void GameReady(const char *gameCode, const char *lang) { SAY("GameReady(%s, %s)", s(gameCode), s(lang)); }
void OpenNewTab(const char *url) { SAY("OpenNewTab(%s)", s(url)); }
void GoBack(const char *urlTarget) { SAY("GoBack(%s)", s(urlTarget)); }
void FullReload(void) { SAY("FullReload()"); }
void HomeBingoMessage(void) { SAY("HomeBingoMessage()"); }
void CashierBingoMessage(void) { SAY("CashierBingoMessage()"); }
void RedirectInIframe(const char *urlTarget) { SAY("RedirectInIframe(%s)", s(urlTarget)); }
void RedirectOutsideIframe(const char *urlTarget) { SAY("RedirectOutsideIframe(%s)", s(urlTarget)); }
void RoundEnded(const char *gameCode, const char *lang, Decimal winAmount) { char b[48]; SAY("RoundEnded(%s, %s, %s)", s(gameCode), s(lang), dec(winAmount, b)); }
void PlayerPressRevealAll(const char *gameCode, const char *lang) { SAY("PlayerPressRevealAll(%s, %s)", s(gameCode), s(lang)); }
void RoundStartBefore(const char *gameCode, const char *lang, Decimal totalBet) { char b[48]; SAY("RoundStartBefore(%s, %s, %s)", s(gameCode), s(lang), dec(totalBet, b)); }
void RoundStarted(const char *gameCode, const char *lang, Decimal balanceBefore) { char b[48]; SAY("RoundStarted(%s, %s, %s)", s(gameCode), s(lang), dec(balanceBefore, b)); }
void BalanceUpdated(const char *gameCode, const char *lang, Decimal amount) { char b[48]; SAY("BalanceUpdated(%s, %s, %s)", s(gameCode), s(lang), dec(amount, b)); }
void ClickCashier(const char *gameCode, const char *lang, const char *reason, const char *target) { SAY("ClickCashier(%s, %s, %s, %s)", s(gameCode), s(lang), s(reason), s(target)); }
void QuitGame(const char *gameCode, const char *lang) { SAY("QuitGame(%s, %s)", s(gameCode), s(lang)); }
void TicketReceived(const char *response) { SAY("TicketReceived(%s)", s(response)); }
