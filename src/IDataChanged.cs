/*
 * Contract that pairs an OnDataChanged event with a DataChanged method that implementers provide.
 */
using UnityEngine;

public interface IDataChanged
{
    event GenericEventHandler OnDataChanged;

    void DataChanged();
}
