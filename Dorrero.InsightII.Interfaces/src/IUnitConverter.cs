/*
 * Maps a float one way with Convert and back with Reverse.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public interface IUnitConverter
    {
        float Convert(float inputValue);
        float Reverse(float convertValue);
    }
}
