/*
 * Gives each kind of JSON node a fixed tag from 1 to 7, one per container or typed value.
 */
using System;
using System.Collections.Generic; //KeyValuePair

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
