/*
 * Parse keeps nothing: it ignores its input and returns the same instance unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class UserGiftPosition
    {


        public UserGiftPosition Parse(Dictionary<string, object> data)
        {
            return this;
        }
    }
}
