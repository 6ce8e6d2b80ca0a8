/* Stand-in for winmm.dll (Windows multimedia) as NAudio calls it: no wave-in or wave-out device exists here.
 * Build: gcc -shared -fPIC -o libwinmm.so stubs/native/winmm.c
 * Load:  NAudio.dll.config beside NAudio.dll:
 *        <configuration><dllmap dll="winmm.dll" target="libwinmm.so"/></configuration> */
#define MMSYSERR_BADDEVICEID 2

unsigned int waveInGetNumDevs(void) { return 0; }
unsigned int waveOutGetNumDevs(void) { return 0; }
int waveInGetDevCaps(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
int waveInGetDevCapsA(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
int waveInGetDevCapsW(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
int waveOutGetDevCaps(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
int waveOutGetDevCapsA(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
int waveOutGetDevCapsW(void *id, void *caps, int size) { return MMSYSERR_BADDEVICEID; }
