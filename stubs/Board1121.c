/*
 * Stand-in for the board's native driver Board1121.dll, so that the library runs without the
 * board. It keeps one board (id 0) in memory: settings, registers, an SPI flash image and the
 * file to play. gcc builds it (-shared -fPIC) into a shared library named Board1121.dll; beside
 * the board the real driver takes its place. 0 is success, a negative value an error.
 *
 * Message numbers reported through the callback (board id, number, text naming the call):
 *   1  MSG_SETTING   Initialize, Uninitialize, SetFrequency, SetBroadcastChannel, SelectStreamDevice
 *   2  MSG_REGISTER  WriteRegister
 *   3  MSG_SPI       ProgramSpi (byte count) and CancelSpiProgramming
 *   4  MSG_STREAM    SetFile, Play and Stop
 *   5  MSG_ERROR     a call that failed, with its reason
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define MSG_SETTING  1
#define MSG_REGISTER 2
#define MSG_SPI      3
#define MSG_STREAM   4
#define MSG_ERROR    5

#define BOARD_ERROR  (-1)
#define VERSION_SIZE 51
#define REGISTER_MAX 256

typedef void (*MessageCallback)(int32_t id, int32_t iMsg, const char *text);

static MessageCallback callback;
static int32_t channel, frequency, broadcastChannel, streamDevice;
static int32_t regAddress[REGISTER_MAX], regValue[REGISTER_MAX], regCount;
static unsigned char *flash;
static long flashSize;
static int32_t spiStatus;
static char playFile[1024];
static int64_t playStart, playEnd;

/* Reports a message through the kept callback, if any; returns result for the caller. */
static int32_t report(int32_t result, int32_t iMsg, const char *format, ...)
{
    char text[1200];
    va_list args;
    if (callback == NULL)
        return result;
    va_start(args, format);
    vsnprintf(text, sizeof(text), format, args);
    va_end(args);
    callback(0, iMsg, text);
    return result;
}

static int32_t version(int32_t id, char *rev, const char *what)
{
    if (id != 0)
        return BOARD_ERROR;
    snprintf(rev, VERSION_SIZE, "Board1121 stand-in %s 1.0", what);
    return 0;
}

static int32_t setting(int32_t id, int32_t *field, int32_t value, const char *name)
{
    if (id != 0)
        return BOARD_ERROR;
    *field = value;
    return report(0, MSG_SETTING, "%s %d", name, value);
}

int32_t Board1121_RegisterMsgCallback(MessageCallback handler) { callback = handler; return 0; }
int32_t Board1121_EnumerateBoards(int32_t device) { (void)device; return 1; }
int32_t Board1121_GetBoardCount(void) { return 1; }
int32_t Board1121_GetVersion(char *rev) { return version(0, rev, "DLL"); }
int32_t Board1121_GetDriverVersion(int32_t id, char *rev) { return version(id, rev, "driver"); }
int32_t Board1121_GetBoardVersion(int32_t id, char *rev) { return version(id, rev, "board"); }
int32_t Board1121_GetFpgaVersion(int32_t id, char *rev) { return version(id, rev, "FPGA"); }

int32_t Board1121_Initialize(int32_t id, int32_t value) { return setting(id, &channel, value, "Initialize"); }
int32_t Board1121_Uninitialize(void) { return report(0, MSG_SETTING, "Uninitialize"); }

int32_t Board1121_SetFrequency(int32_t id, int32_t value) { return setting(id, &frequency, value, "SetFrequency"); }
int32_t Board1121_SetBroadcastChannel(int32_t id, int32_t value) { return setting(id, &broadcastChannel, value, "SetBroadcastChannel"); }
int32_t Board1121_SelectStreamDevice(int32_t id, int32_t value) { return setting(id, &streamDevice, value, "SelectStreamDevice"); }

int32_t Board1121_ProgramSpi(int32_t id, const char *fileName)
{
    FILE *file = id == 0 ? fopen(fileName, "rb") : NULL;
    if (file == NULL)
        return report(BOARD_ERROR, MSG_ERROR, "ProgramSpi cannot open %s", fileName);
    fseek(file, 0, SEEK_END);
    flashSize = ftell(file);
    rewind(file);
    free(flash);
    flash = malloc(flashSize > 0 ? flashSize : 1);
    flashSize = (long)fread(flash, 1, flashSize, file);
    fclose(file);
    spiStatus = 100;
    return report(0, MSG_SPI, "ProgramSpi %s %ld bytes", fileName, flashSize);
}

int32_t Board1121_CancelSpiProgramming(int32_t id)
{
    if (id != 0)
        return BOARD_ERROR;
    spiStatus = 0;
    return report(0, MSG_SPI, "CancelSpiProgramming");
}

int32_t Board1121_RequestSpiProgrammingStatus(int32_t id) { return id == 0 ? spiStatus : BOARD_ERROR; }

int32_t Board1121_SetFile(int32_t id, const char *fileName, int64_t start, int64_t end)
{
    FILE *file = id == 0 ? fopen(fileName, "rb") : NULL;
    if (file == NULL)
        return report(BOARD_ERROR, MSG_ERROR, "SetFile cannot open %s", fileName);
    fclose(file);
    snprintf(playFile, sizeof(playFile), "%s", fileName);
    playStart = start;
    playEnd = end;
    return report(0, MSG_STREAM, "SetFile %s %lld %lld", playFile, (long long)start, (long long)end);
}

int32_t Board1121_Play(int32_t id)
{
    if (id != 0 || playFile[0] == '\0')
        return report(BOARD_ERROR, MSG_ERROR, "Play with no file set");
    return report(0, MSG_STREAM, "Play %s %lld %lld", playFile, (long long)playStart, (long long)playEnd);
}

int32_t Board1121_Stop(int32_t id) { return id == 0 ? report(0, MSG_STREAM, "Stop") : BOARD_ERROR; }

int32_t Board1121_ReadRegister(int32_t id, int32_t address)
{
    int32_t i;
    for (i = 0; id == 0 && i < regCount; i++)
        if (regAddress[i] == address)
            return regValue[i];
    return id == 0 ? 0 : BOARD_ERROR;
}

int32_t Board1121_WriteRegister(int32_t id, int32_t address, int32_t value)
{
    int32_t i = 0;
    while (i < regCount && regAddress[i] != address)
        i++;
    if (id != 0 || i == REGISTER_MAX)
        return report(BOARD_ERROR, MSG_ERROR, "WriteRegister 0x%X refused", address);
    if (i == regCount)
        regAddress[regCount++] = address;
    regValue[i] = value;
    return report(0, MSG_REGISTER, "WriteRegister 0x%X 0x%X", address, value);
}
