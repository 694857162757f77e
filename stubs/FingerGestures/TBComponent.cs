// FingerGestures replacement: TBComponent, the toolbox base that gets gestures made on its object's collider.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The FingerGestures driver raycasts a finger down, up, tap or long press from Camera.main into the
// scene and calls RaiseFingerDown/RaiseFingerUp/RaiseTap/RaiseLongPress on the enabled toolbox
// components of the collider's object, as the toolbox's input manager does.
public class TBComponent : MonoBehaviour
{
    public delegate void EventHandler<T>(T sender) where T : TBComponent;

    [Serializable]
    public class Message
    {
        public bool enabled = true;
        public string methodName = "MethodToCall";
        public GameObject target;   // null: this component's object

        public Message() { }
        public Message(string methodName) { this.methodName = methodName; }
    }

    public int FingerIndex { get; protected set; }
    public Vector2 FingerPos { get; protected set; }

    // Sends the message, with this component as its argument, to the message's target.
    protected bool Send(Message msg)
    {
        if (!enabled || msg == null || !msg.enabled) return false;
        GameObject target = msg.target != null ? msg.target : gameObject;
        target.SendMessage(msg.methodName, this, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    internal static readonly List<TBComponent> live = new List<TBComponent>();

    protected virtual void OnEnable() { FingerGestures.Ensure(); if (!live.Contains(this)) live.Add(this); }
    protected virtual void OnDisable() { live.Remove(this); }

    internal static void Dispatch(string method, int fingerIndex, Vector2 position, float? timeHeldDown)
    {
        live.RemoveAll(c => c == null);
        if (!live.Exists(c => c.enabled && c.gameObject.activeInHierarchy)) return;
        RaycastHit hit;
        try
        {
            Camera cam = Camera.main;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(position), out hit, float.MaxValue, ~(1 << 2)) || hit.collider == null) return;
        }
        catch (Exception e) { Engine.Report(e); return; }
        object[] args = timeHeldDown.HasValue ? new object[] { fingerIndex, position, timeHeldDown.Value } : new object[] { fingerIndex, position };
        foreach (TBComponent c in hit.collider.gameObject.GetComponents<TBComponent>())
        {
            if (c == null || !c.enabled) continue;
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) continue;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
        }
    }
}
