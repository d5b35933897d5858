/*
 * Stand-in for the game's iOS native plugins, which Unity links into the player and the scripts reach
 * with [DllImport("__Internal")]: KWAppleIAP (StoreKit in-app purchases, KWAppleIAPWrapper.cs) and
 * KWShowImagePicker (the photo picker, KWImagePickerWrapper.cs). Built as lib__Internal.so beside the
 * host and the tests (Directory.Build.targets, property NativeStandIn).
 *
 * StoreKit answers unpaid: CanMakePurchase false, product requests invalid, purchases Failed, all
 * through UnitySendMessage("KWAppleIAPObject", "IAPMessageReceiver", text) in the "##Id##Key##Value##"
 * form that KWNativeMessage decodes ('#' inside a value sent as "#_"). Only a test's own call
 * KWStandIn_SetStoreKitPays(1) makes it pay (CanMakePurchase true, purchases Purchased).
 * The picker is only shown and logged; the user's choice arrives later as a message.
 *
 * The engine stand-in (NativeBridge.cs) hands in UnitySendMessage and a log function for the
 * "[ios]" lines; without a log function the lines go to stdout.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*SendMessageFn)(const char *objectName, const char *method, const char *message);
typedef void (*LogFn)(const char *text);

static SendMessageFn unitySendMessage;
static LogFn logLine;
static int storeKitPays;
static unsigned long transactionCount;

void KWStandIn_SetUnitySendMessage(SendMessageFn fn) { unitySendMessage = fn; }
void KWStandIn_SetLog(LogFn fn) { logLine = fn; }
void KWStandIn_SetStoreKitPays(int pays) { storeKitPays = pays != 0; }
void KWStandIn_Reset(void) { storeKitPays = 0; transactionCount = 0; }

static void Log(const char *format, ...)
{
	char text[1024];
	va_list args;
	va_start(args, format);
	vsnprintf(text, sizeof text, format, args);
	va_end(args);
	if (logLine) {
		logLine(text);
	} else {
		printf("[ios] %s\n", text);
		fflush(stdout);
	}
}

static void UnitySendMessage(const char *objectName, const char *method, const char *message)
{
	if (unitySendMessage) {
		unitySendMessage(objectName, method, message);
	} else {
		Log("no UnitySendMessage: %s.%s dropped", objectName, method);
	}
}

/* A copy of s with every '#' as "#_"; the caller frees it. */
static char *Escape(const char *s)
{
	if (!s) {
		s = "";
	}
	char *out = malloc(2 * strlen(s) + 1), *p = out;
	for (; *s; s++) {
		*p++ = *s;
		if (*s == '#') {
			*p++ = '_';
		}
	}
	*p = '\0';
	return out;
}

static void SendIAP(const char *text)
{
	UnitySendMessage("KWAppleIAPObject", "IAPMessageReceiver", text);
}

void KWAppleIAP_Init(void)
{
	Log("KWAppleIAP_Init()");
}

int KWAppleIAP_CanMakePurchase(void)
{
	Log("KWAppleIAP_CanMakePurchase()");
	return storeKitPays;
}

void KWAppleIAP_RequestProductData(const char *productId)
{
	char *id = Escape(productId);
	char *text = malloc(strlen(id) + 64);
	Log("KWAppleIAP_RequestProductData(\"%s\")", productId ? productId : "");
	sprintf(text, "##ProductRequestResponse##ProductId##%s##Valid##0##", id);
	SendIAP(text);
	free(text);
	free(id);
}

void KWAppleIAP_PurchaseProduct(const char *productId, int quantity)
{
	char *id = Escape(productId);
	char *text = malloc(strlen(id) + 128);
	Log("KWAppleIAP_PurchaseProduct(\"%s\", %d)", productId ? productId : "", quantity);
	if (storeKitPays) {
		sprintf(text, "##PurchaseProductResponse##TransactionState##2##ProductId##%s##TransactionId##%lu##", id, ++transactionCount);
	} else {
		sprintf(text, "##PurchaseProductResponse##TransactionState##3##ProductId##%s##", id);
	}
	SendIAP(text);
	free(text);
	free(id);
}

void KWShowImagePicker(int expectedSize, float buttonX, float buttonY, float buttonWidth, float buttonHeight)
{
	Log("KWShowImagePicker(%d, %g, %g, %g, %g)", expectedSize, buttonX, buttonY, buttonWidth, buttonHeight);
}
