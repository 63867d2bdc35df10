/*
 * Abstract BaseFSM subtype that adds nothing and keeps the enum-like constraint on T.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public abstract class GameFSM<T> : BaseFSM<T> where T : struct, IConvertible, IComparable
{

}
