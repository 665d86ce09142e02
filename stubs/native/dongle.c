/* Stands for lib\dongle\FenneMex.DogDriver.dll, WavesGUILib.dll and wincorelib.dll (USB dongle
 * status, StdCall): there is no dongle here, so it reports none. It keeps no callback and never
 * calls the one it is given, so the status stays unset and AppCode.CheckUsbDogStatus refuses, as
 * on a machine without the dongle. It makes no key. */
typedef void (*status_callback)(int status);

void usb_registerCallback(status_callback cb) { (void)cb; }
void usb_startCheckStatus(void) { }
void usb_stopCheckStaus(void) { }
