/*
 * Drives a sliding toast whose anchored y moves in FixedUpdate between Bottom (-80) and Top (80).
 * It waits at Top for a time based on message length, then slides back down and deactivates
 * itself. SetMessage fills the labels, picks a face and sets that timer, so it belongs before
 * SlideIn. Toggle and CloseIfOpen decide what to do from the current position and velocity.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NotificationController : MonoBehaviour {

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public Image Face;

    private GameResources _GameResources;

    protected float _PanelPos;
    protected float _PanelVelocity;

    private RectTransform RectTransform;

    private float Timer;

    private float Top = 80;
    private float Bottom = -80;

    private GameResources GameResources {
        get {
            if (_GameResources == null)
                _GameResources = Camera.main.GetComponent<GameResources>();
            return _GameResources;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        _PanelPos = Bottom;
        _PanelVelocity = 0;
        RectTransform = this.GetComponent<RectTransform>();
    }

    private void FixedUpdate () {
        if (_PanelVelocity != 0) {
            // At 1500 units per second the 160-unit trip takes about 0.11 s; any overshoot is
            // clamped to the end and the motion stops there.
            _PanelPos += _PanelVelocity * Time.fixedDeltaTime;
            if (_PanelPos > Top) {
                _PanelPos = Top;
                _PanelVelocity = 0;
            }

            if (_PanelPos < Bottom) {
                _PanelPos = Bottom;
                _PanelVelocity = 0;
                gameObject.SetActive(false);
            }

            RectTransform.anchoredPosition = new Vector3(transform.localPosition.x, _PanelPos, 0);
        }

        // Counts down only while the panel rests above Bottom, that is, at Top. A zero timer sends
        // the panel back down on the next step.
        if (_PanelVelocity == 0 && _PanelPos > Bottom) {
            Timer -= Time.fixedDeltaTime;
            if (Timer <= 0) {
                Timer = 0;
                this.SlideOut();
            }
        }
    }

    public void SetMessage(string title, string message) {
        Title.text = title;
        Message.text = message;
        // 40 ms per character, so a 50-character message stays up for 2 seconds.
        Timer = 0.040f * message.Length;
        // Random.Range with int bounds excludes 8, so face indices 0 to 7 are used.
        Face.sprite = GameResources.FemaleFaceTextures[UnityEngine.Random.Range(0, 8)];
    }

    public virtual void SlideIn() {
        gameObject.SetActive(true);
        if (_PanelPos != Top)
        {
            _PanelPos = Bottom;
        }
        _PanelVelocity = 1500;
        AudioManager.Instance.PlaySound(AudioManager.SFX_DLG_SHOW);
    }

    public void SlideOut(){
        _PanelVelocity = -1500;
        AudioManager.Instance.PlaySound(AudioManager.SFX_DLG_HIDE);
    }

    public void CloseIfOpen() {
        if (_PanelPos > Bottom) {
            this.SlideOut();
        }
    }

    public void Toggle() {
        gameObject.SetActive(true);
        if (_PanelVelocity == 0) {
            if (_PanelPos > Bottom) {
                this.SlideOut();
            } else {
                this.SlideIn();
            }
        } else {
            // While the panel is moving, reversing the velocity turns the slide around mid-way.
            _PanelVelocity = -_PanelVelocity;
        }
    }
}
