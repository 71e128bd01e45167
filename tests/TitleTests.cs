/*
 * Runs the title scene against a test server or without one. The tests cover name input filtering,
 * a saved name and id, the info message index for success, rejection and a retry after no answer,
 * and when a touch may leave for stage select. The constructor registers the title scene so each
 * test can start in it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : ServerTest
{
    public TitleTests()
    {
        // xUnit makes a new instance for each test, so this registration runs before every test.
        Host.RegisterScene((int)Const.Constants.SCENE.TITLE, Scenes.Title);
    }

    /// <summary>
    /// These properties look the objects up again on each read, so they still work after the scene
    /// reloads.
    /// </summary>
    static InputField Field { get { return GameObject.Find("Canvas/Register/InputField").GetComponent<InputField>(); } }
    static Button RegisterButton { get { return GameObject.Find("Canvas/Register/RegisterButton").GetComponent<Button>(); } }
    static Button InfoButton { get { return GameObject.Find("Canvas/Register/InfoWindow/InfoButton").GetComponent<Button>(); } }
    /// <summary>
    /// The tests below read index 0 after a rejected name, 1 when the server gives no answer, and 2
    /// after success.
    /// </summary>
    static int Message { get { return GameObject.Find("Canvas/Register/InfoWindow/InfoText").GetComponent<InfoText>().imageIdx(); } }

    static void Register(string in_name)
    {
        Field.text = in_name;
        // The tap happens only once the button turns interactable after the text change, and it
        // must report success.
        Until(() => RegisterButton.IsInteractable(), 5);
        Assert.True(RegisterButton.Tap());
    }

    [Fact]
    public void RegisteringAUserSavesTheIdAndClosingTheMessageRemovesTheForm()
    {
        Serve();
        StartIn(Const.Constants.SCENE.TITLE);

        Field.text = "ab c,d";
        // Spaces and commas are stripped as soon as the text is set, so "ab c,d" becomes "abcd".
        Assert.Equal("abcd", Field.text);
        Register("abcd");
        UntilServed(() => !CommunicationManager.IsCommunication);
        Assert.Equal("abcd", PlayerPrefs.GetString("username_key"));
        Assert.Equal(1, PlayerPrefs.GetInt("userid_key"));
        Until(() => Message == 2, 5);
        Assert.Contains("se_info_normal", Host.Played);
        Until(() => InfoButton.Tap(), 60);
        Until(() => GameObject.Find("Canvas/Register") == null, 60);
        NoErrors();
    }

    [Fact]
    public void AnNgWordEmptiesTheFieldAndShowsMessageZero()
    {
        StartIn(Const.Constants.SCENE.TITLE);
        Register("NoData");
        Assert.Equal("", Field.text);
        Assert.Equal(0, Message);
        Assert.Contains("se_info_errow", Host.Played);
        // A default of -1 shows that no id was stored.
        Assert.Equal(-1, PlayerPrefs.GetInt("userid_key", -1));
    }

    [Fact]
    public void TypingRemovesSurrogatesAndFullWidthSpaces()
    {
        StartIn(Const.Constants.SCENE.TITLE);
        // The emoji is a surrogate pair and the character between b and c is a full-width space;
        // both are removed.
        Field.text = "a\U0001F600b　c";
        Assert.Equal("abc", Field.text);
    }

    [Fact]
    public void WithNoAnswerMessageOneOffersARetryThatRegistersOnceTheServerIsUp()
    {
        NoServer();
        StartIn(Const.Constants.SCENE.TITLE);
        Register("abcd");
        UntilServed(() => !CommunicationManager.IsCommunication);
        Until(() => Message == 1, 5);
        Assert.True(CommunicationManager.IsError);

        // The server starts only after the failure, so the retry tap registers the user, not the
        // first attempt.
        Serve();
        Until(() => InfoButton.Tap(), 60);
        UntilServed(() => PlayerPrefs.GetInt("userid_key", -1) == 1);
        Until(() => Message == 2, 5);
        NoErrors();
    }

    [Fact]
    public void ASavedIdSkipsTheForm()
    {
        PlayerPrefs.SetInt("userid_key", 7);
        StartIn(Const.Constants.SCENE.TITLE);
        Host.Frame();
        Assert.Null(GameObject.Find("Canvas/Register"));
        Assert.NotNull(GameObject.Find("Canvas/PrivacyPolicy"));
        NoErrors();
    }

    [Fact]
    public void ATouchThatBeginsLeavesTheTitleOnceWithTheTitleBgm()
    {
        PlayerPrefs.SetInt("userid_key", 7);
        StartIn(Const.Constants.SCENE.TITLE);
        Host.Frame();
        Assert.True(GameObject.Find("BGM_TITLE").GetComponent<AudioSource>().isPlaying);

        // A Moved touch does not start a change. Two Began touches in the same frame start it and
        // play the button sound only once.
        Host.Touch(0, TouchPhase.Moved, new Vector2(500, 500));
        Host.Frame();
        Assert.False(ScenesManager.instance.IsChange);
        Host.Touch(0, TouchPhase.Began, new Vector2(500, 500));
        Host.Touch(1, TouchPhase.Began, new Vector2(600, 500));
        Host.Frame();
        Assert.True(ScenesManager.instance.IsChange);
        Assert.Equal(1, Host.Played.Count(n => n == "se_button_any"));
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 300);
        Until(() => !ScenesManager.instance.IsChange, 300);
        NoErrors();
    }

    [Fact]
    public void NothingLeavesTheTitleWhileTheFormStandsOrThePrivacyPolicyButtonIsHeld()
    {
        StartIn(Const.Constants.SCENE.TITLE);
        Host.Touch(0, TouchPhase.Began, new Vector2(500, 500));
        Host.Frame();
        // With no saved id the form stands, so the touch is ignored.
        Assert.False(ScenesManager.instance.IsChange);

        PlayerPrefs.SetInt("userid_key", 7);
        Host.LoadScene((int)Const.Constants.SCENE.TITLE);
        Host.Frames(2);
        var privacy = GameObject.Find("Canvas/PrivacyPolicy").GetComponent<PrivacyPolicyButton>();
        // While the privacy button is pressed, a touch does not change scene.
        privacy.Began();
        Host.Touch(0, TouchPhase.Began, new Vector2(500, 500));
        Host.Frame();
        Assert.False(ScenesManager.instance.IsChange);

        Assert.True(privacy.GetComponent<Button>().Tap());
        // Tapping the button opens exactly one link, and the next touch changes scene.
        Assert.Equal(new[] { "http://www.game-publisher.example/privacy.html" }, Host.openedUrls);
        Host.Touch(0, TouchPhase.Began, new Vector2(500, 500));
        Host.Frame();
        Assert.True(ScenesManager.instance.IsChange);
        NoErrors();
    }
}
