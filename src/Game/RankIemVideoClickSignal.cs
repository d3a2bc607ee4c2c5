/*
 * StrangeIoC signal carrying an int and a bool.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Game
{
    public class RankIemVideoClickSignal: Signal<int, bool>{}
}
