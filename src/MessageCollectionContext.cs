using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Examples.InputFieldGetter;
using UnityEngine;

/// <summary>
/// Bound list of the messages on screen, each with an icon and a text.
/// </summary>
public class MessageCollectionContext : Context {
    private readonly Collection<MessageContext> messages = new Collection<MessageContext>();

    public Collection<MessageContext> Messages {
        get { return this.messages; }
    }

    public void PushMessage(Sprite icon, string text) {
        MessageContext mc = new MessageContext();
        mc.Icon = icon;
        mc.Text = text;
        this.messages.Add(mc);
    }

    public void Remove(MessageContext mc) {
        this.messages.Remove(mc);
    }
}
