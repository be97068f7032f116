/*
 * A typed variable value for the logic blocks. Setting a new value raises OnValueChanged. Compare
 * tests a against b, and Modify returns a new container of a's type holding b set on a, or a
 * combined with b: numbers, vectors and colours part by part (a plain number applies to every
 * part), strings only by Addition.
 */
using System;
using System.Collections;
using UnityEngine;
using EvveRen.Variable;

[Serializable]
public class VariableContainer
{
    public event GenericEventHandler OnValueChanged;

    [SerializeField]
    private VariableType type;

    private object value;

    public VariableType Type
    {
        get { return type; }
        set { type = value; }
    }

    public object Value
    {
        get { return value; }
        set
        {
            // object.Equals compares boxed values by value, so setting 3 over 3 raises nothing.
            if (!Equals(this.value, value))
            {
                this.value = value;
                if (OnValueChanged != null)
                {
                    OnValueChanged();
                }
            }
        }
    }

    public static bool Compare(VariableContainer a, VariableContainer b, VariableCompare compare)
    {
        // b is converted to a's type first. An Integer 3 compared with a Float 2.7 sees 3 against
        // 3, because Convert.ToInt32 rounds.
        object other = Cast(b.value, a.type);
        if (compare == VariableCompare.Equal || compare == VariableCompare.NotEqual)
        {
            return Equals(a.value, other) == (compare == VariableCompare.Equal);
        }
        // Comparer.Default needs values that implement IComparable.
        int order = Comparer.Default.Compare(a.value, other);
        switch (compare)
        {
            case VariableCompare.Bigger: return order > 0;
            case VariableCompare.BiggerOrEqual: return order >= 0;
            case VariableCompare.Smaller: return order < 0;
            // This branch covers every other compare value, such as the smaller-or-equal case.
            default: return order <= 0;
        }
    }

    public static VariableContainer Modify(VariableContainer a, VariableContainer b, VariableAction action)
    {
        VariableContainer result = new VariableContainer();
        result.type = a.type;
        object other = Cast(b.value, a.type);
        // Set, Boolean and every type declared at or after Rect simply take b's converted value,
        // whatever the action.
        if (action == VariableAction.Set || a.type == VariableType.Boolean || a.type >= VariableType.Rect)
        {
            result.value = other;
        }
        else if (a.type == VariableType.String)
        {
            // Any action other than Set appends b's text.
            result.value = (string)a.value + other;
        }
        else
        {
            // For example, a Vector3 (1,2,3) multiplied by a Float 2 gives (2,4,6), because the
            // single part of y is reused through i % 1.
            float[] x = Parts(a.value), y = Parts(other);
            // Integer and Float also get four slots, but only the first one is kept.
            float[] r = new float[a.type == VariableType.Vector2 ? 2 : a.type == VariableType.Vector3 ? 3 : 4];
            for (int i = 0; i < r.Length; i++)
            {
                float u = x[i % x.Length], v = y[i % y.Length];
                switch (action)
                {
                    case VariableAction.Addition: case VariableAction.AdditionTo: r[i] = u + v; break;
                    case VariableAction.Substraction: case VariableAction.SubstractionTo: r[i] = u - v; break;
                    case VariableAction.Multiplication: case VariableAction.MultiplicationTo: r[i] = u * v; break;
                    // The remaining actions divide; dividing floats by zero gives infinity rather
                    // than throwing.
                    default: r[i] = u / v; break;
                }
            }
            switch (a.type)
            {
                // The cast truncates, so 7 divided by 2 gives 3.
                case VariableType.Integer: result.value = (int)r[0]; break;
                case VariableType.Float: result.value = r[0]; break;
                case VariableType.Vector2: result.value = new Vector2(r[0], r[1]); break;
                case VariableType.Vector3: result.value = new Vector3(r[0], r[1], r[2]); break;
                case VariableType.Vector4: result.value = new Vector4(r[0], r[1], r[2], r[3]); break;
                default: result.value = new Color(r[0], r[1], r[2], r[3]); break;
            }
        }
        return result;
    }

    // A plain value converted to the type, as far as it converts; others stay as they are.
    static object Cast(object value, VariableType type)
    {
        // Null becomes false, 0 or an empty string. Text that does not parse makes Convert throw.
        switch (type)
        {
            case VariableType.Boolean: return Convert.ToBoolean(value);
            case VariableType.Integer: return Convert.ToInt32(value);
            case VariableType.Float: return Convert.ToSingle(value);
            case VariableType.String: return Convert.ToString(value);
            default: return value;
        }
    }

    static float[] Parts(object value)
    {
        if (value is Vector2)
            return new float[] { ((Vector2)value).x, ((Vector2)value).y };
        if (value is Vector3)
            return new float[] { ((Vector3)value).x, ((Vector3)value).y, ((Vector3)value).z };
        if (value is Vector4)
            return new float[] { ((Vector4)value).x, ((Vector4)value).y, ((Vector4)value).z, ((Vector4)value).w };
        if (value is Color)
            return new float[] { ((Color)value).r, ((Color)value).g, ((Color)value).b, ((Color)value).a };
        // Any non-vector value becomes a single part, which the loop in Modify repeats across
        // every slot.
        return new float[] { Convert.ToSingle(value) };
    }
}
