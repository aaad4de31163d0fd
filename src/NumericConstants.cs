/*
 * Maps a small integer index to a fixed integer through one switch, with no state, so the same
 * index gives the same value on every call. An index with no case throws
 * ArgumentOutOfRangeException instead of giving a default. The indices with no case are 1, 26 to
 * 28, 30 to 34 and 39, any negative index and any index above 48.
 */
using System;

/// <summary>
/// The numeric constants of the feature, looked up by index.
/// </summary>
internal static class NumericConstants
{
    /// <summary>
    /// Case 2 returns a real 0, so a zero result is a valid constant and never means "not found".
    /// For example, fm(36) gives 256, fm(2) gives 0 and fm(1) throws.
    /// </summary>
    internal static int fm(int index)
    {
        switch (index)
        {
            case 0: return 4;
            case 2: return 0;
            case 3: return 1;
            case 4: return 6;
            case 5: return 3;
            case 6: return 2;
            case 7: return 13;
            case 8: return 48;
            case 9: return 7;
            case 10: return 8;
            case 11: return 9;
            case 12: return 10;
            case 13: return 11;
            case 14: return 14;
            case 15: return 16;
            case 16: return 18;
            case 17: return 31;
            case 18: return 12;
            case 19: return 19;
            case 20: return 21;
            case 21: return 28;
            case 22: return 30;
            case 23: return 49;
            case 24: return 32;
            case 25: return 81;
            case 29: return 101;
            case 35: return 200;
            case 36: return 256;
            case 37: return 42;
            case 38: return 255;
            case 40: return 236;
            case 41: return 65535;
            case 42: return 90;
            case 43: return 480;
            case 44: return 100;
            case 45: return 254;
            case 46: return 10000;
            case 47: return 17000;
            case 48: return 16777215;
            default: throw new ArgumentOutOfRangeException(nameof(index));
        }
    }
}
