/*
 * Gives each subclass its own static Instance, which stays null until that subclass's Deserialize
 * stores itself there.
 */
using UnityEngine;

[System.Serializable]
public abstract class Manager<T> : ManagerBase where T : Manager<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Deserialize()
    {
        Manager<T>.instance = (T)this;
    }
}
