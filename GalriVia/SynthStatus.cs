/*
 * Lists three speech-synthesis status flags with explicit values, where canceled is zero.
 */
namespace GalriVia
{
    public enum SynthStatus
    { 
        MSP_TTS_FLAG_STILL_HAVE_DATA = 1,
        MSP_TTS_FLAG_DATA_END = 2,
        MSP_TTS_FLAG_CMD_CANCELED = 0
    }
}
