/*
 * Declares the option enums used when opening streams, plus static Initialize and Terminate calls
 * that each forward to one Module routine.
 */
namespace ManagedZLib
{
    public enum Base64Options
    {
        Encode = 0,
        Decode = 1
    }

    public enum CompressionOptions
    {
        /// <summary>
        /// Each level value is 16 plus the level number, so level nine is 25; CompressBest,
        /// CompressFast and CompressNone are aliases for levels nine, one and zero.
        /// </summary>
        CompressBest = 25,
        CompressLevelNine = 25,
        CompressLevelEight = 24,
        CompressLevelSeven = 23,
        CompressLevelSix = 22,
        CompressLevelFive = 21,
        CompressLevelFour = 20,
        CompressLevelThree = 19,
        CompressLevelTwo = 18,
        CompressLevelOne = 17,
        CompressLevelZero = 16,
        CompressFast = 17,
        CompressNone = 16,
        Compress = 31,
        Decompress = 32
    };

    public class ManagedZLib
    {
        public static void Initialize()
        {
            Module.__crt_dll_initialize();
        }

        public static void Terminate()
        {
            Module.__crt_dll_terminate();
        }
    }
}
