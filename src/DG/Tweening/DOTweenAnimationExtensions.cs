/*
 * Adds a Type extension that is true when t equals tBase or derives from it.
 */
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf(this Type t, Type tBase)
        {
            return t.IsSubclassOf(tBase) || t == tBase;
        }
    }
}
