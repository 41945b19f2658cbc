/*
 * Keeps a shared, newest-first log of up to ten title/text messages and renders it as a scrolling
 * list of prefab rows. AddMessage pushes into the static list and redraws only when the panel is
 * active. Start and OnEnable also redraw, so messages added while the panel was hidden appear the
 * next time it is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePanelController : DlgController {
    public class Message {
        public string Title;
        public string Text;
        
        public Message(string title, string text) {
            Title = title;
            Text = text;
        }
    }

    public RectTransform Content;
    public Transform MessagePrefab;
    /// <summary>
    /// Static, so the log is shared by every instance and survives the panel being disabled.
    /// </summary>
    private static List<Message> Messages = new List<Message>();
    private GameResources _GameResources;
    private GameController _GameController;

    private GameResources GameResources {
        get {
            if (_GameResources == null)
                _GameResources = Camera.main.GetComponent<GameResources>();
            return _GameResources;
        }
    }

    private GameController GameController {
        get {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    // Use this for initialization
    public void Start() {
        this.UpdateUI();
    }

    public void OnEnable() {
        this.UpdateUI();
    }

    public void AddMessage(string title, string text) {
        Message message = new Message(title, text);

        Messages.Insert(0, message);
        // Trimming once the count reaches 11 drops the oldest entry, so the list never holds more
        // than ten.
        if (Messages.Count >= 11) {
            Messages.RemoveAt(Messages.Count - 1);
        }

        if (gameObject.activeSelf) {
            this.UpdateUI();
        }
    }

    public void UpdateUI() {
        // Destroy old buttons
        for (int i = Content.childCount - 1; i >= 0; i--) {
            GameObject childObj = Content.GetChild(i).gameObject;
            Destroy(childObj);
        }

        // Add new:
        float height = 120f;
        int count = Messages.Count;
        // Adding the difference sets the content height to count times 120. For 3 messages it
        // becomes 360, with rows centred at -60, -180 and -300.
        Content.sizeDelta += new Vector2(0, count * height - Content.rect.height);
        float pos = -height / 2;
        foreach (Message message in Messages) {
            Transform button = Instantiate(MessagePrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            button.transform.SetParent(Content);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.transform.localPosition = new Vector3(240, pos, 0);
            MessageController messageController = button.GetComponent<MessageController>();
            messageController.Set(message.Title, message.Text);
            pos -= height;
        }
    }
}
