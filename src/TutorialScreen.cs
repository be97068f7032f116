/// <summary>
/// Drives the tutorial popup movie: a TutorialScanAction hands itself in through ShowPopup, and the
/// movie's OK, cancel, skip, highlight and text callbacks are forwarded back to it. The constructor
/// stores the live screen in a static field that Instance returns. OK and Cancel forward the click
/// and then drop the dispatcher, so a later OK with no dispatcher only hides the movie. The info
/// button opens an energy-cell prompt and replays the intro animation on the next OnCloseEvent.
/// </summary>
public class TutorialScreen : BSFScreen {
    public static bool firstScanDone = false;
    private TutorialScanAction dispatcher;

    public TutorialScreen() {
        instance = this;
    }

    private static TutorialScreen instance = null;

    public static TutorialScreen Instance {
        get { return instance; }
    }

    public override void OnInit(Scaleform.Value _movie, int _instanceId) {
        base.OnInit(_movie, _instanceId);
        LocalyticsManager.SendScreen("SyncTutorial");
    }

    public void ShowPopup(TutorialScanAction _dispatcher, string _title, bool _cancel, string _imageLabel, string _text = "") {
        dispatcher = _dispatcher;
        // With no body text passed, a title holding a carriage return is split, so "Tips\rScan
        // now" gives title "Tips" and text "Scan now". The Contains check guarantees lines[1]
        // exists, and any parts after a second return are dropped.
        if(_text == string.Empty && _title.Contains("\r")) {
            string[] lines = _title.Split('\r');
            _title = lines[0].Trim();
            _text = lines[1].Trim();
        }
        // The "Battery" label also sets a separate flag, which is passed to the movie along with
        // the label itself.
        bool _battery = false;
        if (_imageLabel == "Battery") {
            _battery = true;
        }

        // Without a movie the popup is not shown, but the dispatcher above is still stored.
        if (movie != null) {
            movie.InvokeOneWay("ShowPopup", _title, _cancel, _battery, _imageLabel, _text);
        }
    }

    public void Hide(bool _hide) {
        if (movie != null) {
            movie.InvokeOneWay("Hide", _hide);
        }
    }

    public void ChangeHighlight(bool _value) {
        dispatcher.ChangeHighlight(_value);
    }

    public void ChangeText(string _bundleID, string _textID) {
        TextID _text = new TextID();
        _text.bundleID = _bundleID;
        _text.id = _textID;
        dispatcher.ChangeLabel(_text);
    }

    public void Skip() {
        dispatcher.YesButtonClicked(true);
    }

    public void OkButtonClicked() {
        if (dispatcher != null) {
            dispatcher.YesButtonClicked(false);
            dispatcher = null;
        }
        else {//assume we're in the last step of the tutorial
            Hide(true);
        }

        AudioManager.Play("MenuForward");
    }

    public void CancelButtonClicked() {
        dispatcher.NoButtonClicked();
        dispatcher = null;
        AudioManager.Play("MenuForward");
    }

    public void OnInfoClicked()
    {
        string tittle  = LocalizationManager.GetText("UI_ExtraInfo", "Title_EnergyCell");
        string info    = LocalizationManager.GetText("UI_ExtraInfo", "Info_EnergyCell");
        string buttonT = LocalizationManager.GetText("UI_ExtraInfo", "tloc_back");
        
        UIScreenDefinition.EXTRA_INFO.ShowPrompt(tittle, info, buttonT, "battery");
        
        // The handler removes itself in CloseExtraInfo, so each info click replays the animation
        // only once.
        OnCloseEvent += CloseExtraInfo;
    }

    private void CloseExtraInfo()
    {
        movie.Invoke("playAnimationIn");
        OnCloseEvent -= CloseExtraInfo;
    }
}
