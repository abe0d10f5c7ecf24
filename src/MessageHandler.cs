/*
 * Creates a message collection context at Start, binds it to this object's ContextHolder, and
 * publishes itself as the static Instance; Instance stays null, and pushes cannot reach a context,
 * until Start has run.
 */
using UnityEngine;
using Slash.Unity.DataBind.Examples.InputFieldGetter;
using Slash.Unity.DataBind.Core.Presentation;

public class MessageHandler : MonoBehaviour {

    private MessageCollectionContext GUIContext;
    
    public static MessageHandler Instance;

    void Start()
    {
        GUIContext = new MessageCollectionContext();
        gameObject.GetComponent<ContextHolder>().Context = GUIContext;

        Instance = this;
    }

    public void PushMessage(Sprite icon, string message)
    {
        GUIContext.PushMessage(icon, message);
    }

    public void RemoveMessage(MessageContext mc)
    {
        GUIContext.Remove(mc);
    }
}
