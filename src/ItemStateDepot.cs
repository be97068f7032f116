/*
 * Serializable list of item states stored in a profile under a single key.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using AdvancedInspector;

[System.Serializable]
public class ItemStateDepot
{
  #region Fields

  #region public

  public List<ItemState> states = new List<ItemState>();

  #endregion public


  #endregion Fields
}
