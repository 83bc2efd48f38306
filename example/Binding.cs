using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An event binding as a scene's inspector would hold it: on a pointer event of this object, call
/// a method on a target (a script or an object) with an object, a string or a bool argument.
/// Being a component, it is copied with its object, and its references follow the copies.
/// </summary>
public class Binding : MonoBehaviour
{
    public string on;
    public UnityEngine.Object target;
    public string method;
    public UnityEngine.Object arg;
    public string text;

    public void Fire()
    {
        MethodInfo m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == (arg != null || text != null ? 1 : 0));
        object[] args = new object[0];
        if (m.GetParameters().Length == 1)
        {
            Type p = m.GetParameters()[0].ParameterType;
            args = new object[] { p == typeof(string) ? text : p == typeof(bool) ? bool.Parse(text) : (object)arg };
        }
        EngineHost.Call(() => m.Invoke(target, args));
    }
}
