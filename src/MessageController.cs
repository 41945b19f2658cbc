/*
 * Fills one message row's title and body labels with the given strings.
 */
using UnityEngine;
using TMPro;

public class MessageController : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;

    public void Set(string title, string message)
    {
        Title.text = title;
        Message.text = message;
    }
}
