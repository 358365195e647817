/*
 * Transition contract whose Execute returns an IEnumerator, so its body runs only while a caller
 * iterates it, for example as a Unity coroutine.
 */
using System.Collections;

public interface ICloseTransition
{
    IEnumerator Execute();
}
