// A component for the input tests that lists the messages its object receives.
using System.Collections.Generic;
using UnityEngine;

// Lists the messages that the toolbox components, pTween and the UI camera's clicks send to its object.
public class MessageLog : MonoBehaviour
{
    public List<string> received = new List<string>();

    void OnFingerDown() { received.Add("OnFingerDown"); }
    void OnFingerUp() { received.Add("OnFingerUp"); }
    void OnTap() { received.Add("OnTap"); }
    void OnLongPress() { received.Add("OnLongPress"); }
    void OnTweenUpdate() { received.Add("OnTweenUpdate"); }
    void OnTweenComplete() { received.Add("OnTweenComplete"); }
    void OnClick() { received.Add("OnClick"); }
}
