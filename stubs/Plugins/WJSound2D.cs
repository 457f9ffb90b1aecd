// Stand-in for the maker's sound SDK (WJSound2D): nothing is heard; the effects played are kept for
// the host to read.
using System.Collections.Generic;

public static class WJSound2D
{
    public static readonly List<string> playing = new List<string>();

    public static void PlayEffect(string name, float volume, float delay, bool loop) => playing.Add(name);

    public static void StopAllEffect() => playing.Clear();
}
