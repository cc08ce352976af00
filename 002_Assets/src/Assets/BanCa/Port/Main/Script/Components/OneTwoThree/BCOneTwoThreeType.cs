/*
 * Numbers the three hand choices and the three round outcomes from 1, so the view can use them
 * directly as sprite and effect indices.
 */
using UnityEngine;

namespace Studio.BC
{
    public enum OneTwoThreeType
    {
        KEO = 1,
        BUA = 2,
        BAO = 3
    }

    public enum OneTwoThreeResultType
    {
        THANG = 1,
        THUA = 2,
        HOA = 3
    }
}
