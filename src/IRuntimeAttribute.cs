/*
 * Contract for attributes that name a method and a Type template and carry a settable list of
 * delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public interface IRuntimeAttribute
{
    string MethodName { get; }

    Type Template { get; }

    List<Delegate> Delegates { get; set; }
}
