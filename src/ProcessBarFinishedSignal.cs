/*
 * Strange signal type with no payload, for listeners that need no data.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class ProcessBarFinishedSignal:Signal
{

}
