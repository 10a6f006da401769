/*
 * Runs the app end to end for start-up and account features. Each case seeds server data
 * (AppRun.Data, or AppRun.WithUser with a balance in cents), then plays a script of wait, click,
 * type, drag, key and show steps through AppRun.Start, and checks the screens and ServerLog.
 * AppRun.Screens splits a start's output into one dump per show, in script order. Several cases
 * call Start twice on one run: the second start still sees what the first saved, and ServerLog
 * keeps requests from both. The last case drives JiangchiAniScript on the engine loop directly.
 */
using LitJson;
using UnityEngine;
using Xunit;

// Group D: start and account. One case drives the engine in this process, so the class shares a
// collection (never run at once) with ReplyQueueTests.
[Collection("Engine in the test process")]
public class AccountTests
{
    // Signed in with WeChat and the new-user red packet offer closed: the "my" tab shows.
    const string My = AppRun.SignedIn + "click Canvas/NewPeopleRedEnvelope(Clone)/Close; wait 0.3; ";
    /// <summary>
    /// Prefix of the my tab's nodes in screen dumps, joined with names such as Nickname, Amount or
    /// BindPhone.
    /// </summary>
    const string Tab = "Canvas/HomePage/Login/Content/";

    /// <summary>
    /// Appends a row parsed from JSON to one table of the seed; D11 and D16 do this before handing
    /// the data to AppRun.
    /// </summary>
    static void Add(JsonData data, string table, string row)
    {
        data[table].Add(AppRun.Row(row));
    }

    /// <summary>
    /// The first Start has three shows: screens[0] is the terms page, screens[1] the splash after
    /// agreeing, and screens[2] home after tapping the splash, with no night overlay. The second
    /// Start on the same run skips the terms, so agreeing is remembered.
    /// </summary>
    [Fact]
    public void D1_FirstStartAsksForTheTermsOnceAndLoadsTheFeeRate()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string[] first = AppRun.Screens(run.Start("wait 2; show; click Canvas/ProtolPage/AgreeBtns/Agree; wait 1; show; click Canvas/Splash; show"));
            Assert.Contains("Canvas/ProtolPage/AgreeBtns/Agree \"同意\" [button]", first[0]);
            Assert.DoesNotContain("Canvas/ProtolPage", first[1]);
            Assert.Contains("Canvas/Splash [button]", first[1]);
            Assert.DoesNotContain("Canvas/Splash", first[2]);
            Assert.DoesNotContain("Canvas/NightMode", first[2]);
            // The fee-rate request is expected during this first start, before any sign-in.
            Assert.Contains("POST UserAccountController/cancleOrderRate", run.ServerLog);

            string next = run.Start("wait 2; show");
            Assert.DoesNotContain("Canvas/ProtolPage", next);
            Assert.Contains("Canvas/Splash [button]", next);
        }
    }

    [Fact]
    public void D2_AVenueLinkOnTheClipboardOpensThatVenueAtStart()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // The clipboard text shop+2 makes the app ask for venue 2 and open its page without
            // any tap.
            string screen = run.Start(AppRun.Home + "wait 1; show", clipboard: "shop+2");
            Assert.Contains("POST FishFarmUserController/getFishFarmDetail fishFarmId=2", run.ServerLog);
            Assert.Matches("Canvas/OpenMapGameObject/\\S+ \"锦江斤塘\"", screen);
        }
    }

    [Fact]
    public void D3_WechatSignInShowsTheNicknameAndBalanceTheServerGave()
    {
        using (var run = new AppRun(AppRun.WithUser(5000)))
        {
            // WithUser(5000) gives 5000 cents, shown as "50"; the NoLogin block must be gone once
            // signed in.
            string screen = run.Start(AppRun.SignedIn + "show");
            Assert.Contains("POST UserAccountController/login openId=wx_openid_standin", run.ServerLog);
            Assert.Contains("Canvas/HomePage/Login/Content/Nickname \"钓友小王\" [button]", screen);
            Assert.Contains("Canvas/HomePage/Login/Content/Amount \"50\"", screen);
            Assert.DoesNotContain("Content/NoLogin", screen);
        }
    }

    [Fact]
    public void D4_TheNextStartSignsInAgainWithWhatWasSaved()
    {
        using (var run = new AppRun(AppRun.WithUser(5000)))
        {
            run.Start(AppRun.SignedIn);
            // This second start taps no sign-in button. ServerLog still holds the first start's
            // login, so the login line alone could match that one; the nickname on this start's my
            // tab is what shows the saved sign-in was used.
            string screen = run.Start("wait 2; click Canvas/Splash; click Canvas/HomePage/Tabs/Myself; wait 1; show");
            Assert.Contains("POST UserAccountController/login openId=wx_openid_standin unionId=wx_unionid_standin nickname=钓友小王 headIconPath= loginType=wechat", run.ServerLog);
            Assert.Contains(Tab + "Nickname \"钓友小王\" [button]", screen);
            Assert.DoesNotContain("Content/NoLogin", screen);
        }
    }

    [Fact]
    public void D5_SignInWithAppleGivesTheSameLoginAndIsReusedNextStart()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // Sign in with Apple sends the same login request as WeChat, with loginType=apple and
            // the Apple name as nickname.
            string screen = run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Myself; wait 0.5; click Canvas/HomePage/Login/Content/NoLogin/Apple; wait 2; show");
            Assert.Contains("POST UserAccountController/login openId=apple_user_standin unionId=apple_token_standin nickname=Apple User headIconPath= loginType=apple", run.ServerLog);
            Assert.Contains(Tab + "Nickname \"Apple User\" [button]", screen);

            run.Start("wait 3");
            // Splitting on the openId and subtracting one counts its occurrences: 2 means one
            // login per start, the second made from what was saved.
            Assert.Equal(2, run.ServerLog.Split(new[] { "openId=apple_user_standin" }, System.StringSplitOptions.None).Length - 1);
        }
    }

    [Fact]
    public void D6_NewUserRedPacketsAreOfferedAndClaimedWithOneKey()
    {
        using (var run = new AppRun(AppRun.WithUser(0)))
        {
            // WithUser(0) leaves the new-user offer up after sign-in, listing packets of 5 and 3;
            // Receive claims them in one request and closes the offer.
            string[] screens = AppRun.Screens(run.Start(AppRun.SignedIn + "show; click Canvas/NewPeopleRedEnvelope(Clone)/Receive; wait 1; show"));
            Assert.Contains("Canvas/NewPeopleRedEnvelope(Clone)/Content/NewPeopleRedEnvelope_Item(Clone)[0]/Amount \"5\"", screens[0]);
            Assert.Contains("Canvas/NewPeopleRedEnvelope(Clone)/Content/NewPeopleRedEnvelope_Item(Clone)[1]/Amount \"3\"", screens[0]);
            Assert.Contains("POST DiscountController/userGetSystemRedMoney userId=1", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"领取红包成功\"", screens[1]);
            Assert.DoesNotContain("NewPeopleRedEnvelope(Clone)", screens[1]);
        }
    }

    [Fact]
    public void D7_TabsSwitchPagesAndBackClosesTheTopPageThenOffersToQuit()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // Four shows: the activity tab; then after back closes the terms page opened from the
            // my tab; then after a second back on home, the quit dialog; then after Yes.
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Activity; wait 0.5; show; "
                + "click Canvas/HomePage/Tabs/Myself; click Canvas/HomePage/Login/Content/Protol; wait 0.3; key back; wait 0.3; show; "
                + "key back; wait 0.3; show; click Canvas/Panel_dialog(Clone)/Yes; wait 0.5; show"));
            Assert.Contains("Canvas/HomePage/Tabs/Activity \"活动\" [toggle on]", screens[0]);
            Assert.Contains("Canvas/HomePage/ActivityPage/", screens[0]);
            Assert.DoesNotContain("Canvas/HomePage/ShouyePage/", screens[0]);
            Assert.DoesNotContain("ProtolPage(Clone)", screens[1]);
            Assert.Contains("Canvas/HomePage/Login/Content/NoLogin", screens[1]);
            Assert.Contains("Canvas/Panel_dialog(Clone)/Title \"退出应用\"", screens[2]);
            // The count checks that the script still reached its fourth show after Yes.
            Assert.Equal(4, screens.Length);
        }
    }

    [Fact]
    public void D8_PullingTheMyTabDownRefreshesTheAccount()
    {
        using (var run = new AppRun(AppRun.WithUser(5050)))
        {
            // 5050 cents shows as "50.5". Dragging the balance down by 300 pulls the tab and
            // triggers the account refresh; the Uuid line appears only after that answer arrives.
            string[] screens = AppRun.Screens(run.Start(My + "show; drag " + Tab + "Amount -300; wait 1; show"));
            Assert.Contains(Tab + "Amount \"50.5\"", screens[0]);
            Assert.DoesNotContain(Tab + "Uuid", screens[0]);
            Assert.Contains("POST UserAccountController/getUserAccountInfo userId=1", run.ServerLog);
            Assert.Contains(Tab + "Amount \"50.5\"", screens[1]);
            Assert.Contains(Tab + "Uuid \"ID:100001\"", screens[1]);
        }
    }

    [Fact]
    public void D9_ChangingTheNicknameShowsTheNewName()
    {
        using (var run = new AppRun(AppRun.WithUser(0)))
        {
            // The name input opens with the current nickname; saving the new name sends it, shows
            // the success tip, closes the page and updates the tab.
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "Nickname; wait 0.3; show; "
                + "type Canvas/Nicknamemodification(Clone)/Nickname 大鱼; click Canvas/Nicknamemodification(Clone)/Save; wait 1; show"));
            Assert.Contains("Canvas/Nicknamemodification(Clone)/Nickname [input \"钓友小王\"]", screens[0]);
            Assert.Contains("POST UserAccountController/changeUserName nickname=大鱼", run.ServerLog);
            Assert.Contains("Canvas/TipsPage2(Clone)/Body \"修改成功\"", screens[1]);
            Assert.Contains(Tab + "Nickname \"大鱼\" [button]", screens[1]);
            Assert.DoesNotContain("Nicknamemodification(Clone)", screens[1]);
        }
    }

    [Fact]
    public void D10_BindingAPhoneWithItsCodeMarksItBound()
    {
        using (var run = new AppRun(AppRun.WithUser(0)))
        {
            const string Page = "Canvas/BindCallPhonePage(Clone)/";
            // Send code turns the button into a countdown label. The code 123456 is accepted here,
            // while 111111 is refused in NicknameAndPhoneMistakesGetTheCodesTips.
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "BindPhone; wait 0.3; type " + Page + "Phone 13800000009; click " + Page + "SendCode; wait 1.2; show; "
                + "type " + Page + "Code 123456; click " + Page + "Bind; wait 0.5; show"));
            Assert.Contains("POST CommonController/getAuthCode phoneNumber=13800000009", run.ServerLog);
            Assert.Contains(Page + "SendCode/Label \"29S\"", screens[0]);
            Assert.Contains("POST UserAccountController/bindPhoneNum phoneNumber=13800000009 authcode=123456", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"绑定成功\"", screens[1]);
            Assert.Contains(Tab + "BindPhone/State \"已绑定\"", screens[1]);
            Assert.DoesNotContain("BindCallPhonePage(Clone)", screens[1]);
        }
    }

    [Fact]
    public void D11_WithdrawalRecordsListNewestFirst()
    {
        JsonData data = AppRun.WithUser(0);
        // Amounts are in cents and createTime in epoch milliseconds. Record 2 is later, so it
        // leads: 1505 shows as "15.05" in row [0], and 2000 as "20" in row [1].
        Add(data, "withdrawals", "{\"id\":1,\"userId\":1,\"money\":2000,\"createTime\":1767657600000}");
        Add(data, "withdrawals", "{\"id\":2,\"userId\":1,\"money\":1505,\"createTime\":1771545600000}");
        using (var run = new AppRun(data))
        {
            string screen = run.Start(My + "click " + Tab + "WithdrawRecord; wait 0.5; show");
            Assert.Contains("POST UserAccountController/getWithdrawalRecord userId=1", run.ServerLog);
            Assert.Contains("Canvas/MyWithdrawalRecord(Clone)/List/Content/MyWithdrawalRecord_Item(Clone)[0]/Amount \"15.05\"", screen);
            Assert.Contains("Canvas/MyWithdrawalRecord(Clone)/List/Content/MyWithdrawalRecord_Item(Clone)[1]/Amount \"20\"", screen);
        }
    }

    [Fact]
    public void D12_WithdrawingTakesTheAmountOffTheBalance()
    {
        using (var run = new AppRun(AppRun.WithUser(5000)))
        {
            const string Page = "Canvas/MyWithdrawal(Clone)/";
            // The withdraw page opens with the whole balance filled in. Typing 12.34 sends
            // money=1234; the tab then shows 5000 - 1234 = 3766 cents, "37.66".
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "Withdraw; wait 0.5; show; "
                + "type " + Page + "Amount 12.34; click " + Page + "Withdraw; wait 1; show"));
            Assert.Contains(Page + "Balance \"50\"", screens[0]);
            Assert.Contains(Page + "Amount [input \"50\"]", screens[0]);
            Assert.Contains("POST UserAccountController/userWithdrawal money=1234", run.ServerLog);
            Assert.Contains(Page + "Done [image]", screens[1]);
            Assert.Contains(Tab + "Amount \"37.66\"", screens[1]);
        }
    }

    [Fact]
    public void D13_NightModeIsSwitchedAndKeptForTheNextStart()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // Tapping DayMode switches night mode on: the Canvas/NightMode overlay appears and the
            // button becomes NightMode.
            string on = run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Myself; wait 0.3; click " + Tab + "DayMode; wait 0.3; show");
            Assert.Contains("Canvas/NightMode [image]", on);
            Assert.Contains(Tab + "NightMode [button]", on);

            // On the next start the overlay is there right after the splash; tapping NightMode
            // turns it off and brings back DayMode.
            string[] next = AppRun.Screens(run.Start("wait 2; click Canvas/Splash; show; click Canvas/HomePage/Tabs/Myself; wait 0.3; click " + Tab + "NightMode; wait 0.3; show"));
            Assert.Contains("Canvas/NightMode [image]", next[0]);
            Assert.DoesNotContain("Canvas/NightMode", next[1]);
            Assert.Contains(Tab + "DayMode [button]", next[1]);
        }
    }

    [Fact]
    public void D14_LoggingOutAsksFirstThenShowsTheSignedOutTab()
    {
        using (var run = new AppRun(AppRun.WithUser(5000)))
        {
            // Quit asks first. After Yes the tab shows the signed-out state with a zero balance
            // and a prompt to sign in.
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "Quit; wait 0.3; show; click Canvas/Panel_dialog(Clone)/Yes; wait 1; show"));
            Assert.Contains("Canvas/Panel_dialog(Clone)/Title \"退出登录\"", screens[0]);
            Assert.Contains("POST UserAccountController/quiteLogin userId=1", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"退出登录成功\"", screens[1]);
            Assert.Contains(Tab + "NoLogin \"点击登录\" [button]", screens[1]);
            Assert.Contains(Tab + "Amount \"0\"", screens[1]);
            Assert.Contains("Canvas/ToLogIn/Go \"去登录\" [button]", screens[1]);
        }
    }

    [Fact]
    public void D15_TheTermsOpenFromTheMyTabWithOnlyABackButton()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // Opened from the my tab, the terms page has no agree buttons, unlike at first start,
            // and Back closes it.
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Myself; click " + Tab + "Protol; wait 0.3; show; click Canvas/ProtolPage(Clone)/Back; wait 0.3; show"));
            Assert.Contains("Canvas/ProtolPage(Clone)/Title \"用户协议\"", screens[0]);
            Assert.Contains("Canvas/ProtolPage(Clone)/Back [button]", screens[0]);
            Assert.DoesNotContain("ProtolPage(Clone)/AgreeBtns", screens[0]);
            Assert.DoesNotContain("ProtolPage(Clone)", screens[1]);
        }
    }

    [Fact]
    public void D16_ReportingACommentIsAcknowledged()
    {
        JsonData data = AppRun.WithUser(0);
        // A type 1 comment on venue 1; the clipboard shop+1 opens that venue so its row can be
        // reported. Only the tip and the closed dialog are checked, not a request.
        Add(data, "comments", "{\"id\":1,\"type\":1,\"fishFarmId\":1,\"userId\":1,\"comment\":\"水有点浑\",\"createTime\":1767657600000}");
        using (var run = new AppRun(data))
        {
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "wait 1; click Canvas/OpenMapGameObject/Comments/Content/Comment_Item(Clone)/Jubao; wait 0.3; show; "
                + "click Canvas/Panel_jubao(Clone)/Sure; wait 0.3; show", clipboard: "shop+1"));
            Assert.Contains("Canvas/Panel_jubao(Clone)/Sure [button]", screens[0]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"您的举报信息我们已经收到，并会根据实际情况尽快处理\"", screens[1]);
            Assert.DoesNotContain("Panel_jubao(Clone)", screens[1]);
        }
    }

    [Fact]
    public void D17_SharingTheAppAndAVenuesRedPacketsSucceeds()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            // Sharing from the my tab and sharing from venue 1's red packet page each end in the
            // same success tip.
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Myself; click " + Tab + "Share; wait 0.5; show; "
                + "click Canvas/OpenMapGameObject/RedPaper; wait 0.5; click Canvas/CoupondPage(Clone)/Share; wait 0.5; show", clipboard: "shop+1"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"分享成功\"", screens[0]);
            Assert.Contains("POST DiscountController/getFishFarmRedMoneyVoList fishFarmId=1", run.ServerLog);
            Assert.Contains("Canvas/CoupondPage(Clone)/Share [button]", screens[1]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"分享成功\"", screens[1]);
        }
    }

    [Fact]
    public void NicknameAndPhoneMistakesGetTheCodesTips()
    {
        using (var run = new AppRun(AppRun.WithUser(0)))
        {
            const string Page = "Canvas/BindCallPhonePage(Clone)/";
            // The empty type step clears the nickname, so Save refuses it without a request.
            // 1380000 has seven digits and is refused before getAuthCode; the trailing space in
            // the log check keeps it from matching 13800000009. Code 111111 is refused and the
            // phone stays unbound.
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "Nickname; wait 0.3; type Canvas/Nicknamemodification(Clone)/Nickname ; click Canvas/Nicknamemodification(Clone)/Save; wait 0.3; show; "
                + "click Canvas/Nicknamemodification(Clone)/Back; click " + Tab + "BindPhone; wait 0.3; type " + Page + "Phone 1380000; click " + Page + "SendCode; wait 0.3; show; "
                + "type " + Page + "Phone 13800000009; click " + Page + "SendCode; wait 0.5; type " + Page + "Code 111111; click " + Page + "Bind; wait 0.5; show"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"昵称不能为空\"", screens[0]);
            Assert.DoesNotContain("changeUserName", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"请输入正确的手机号!\"", screens[1]);
            Assert.DoesNotContain("phoneNumber=1380000 ", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"验证码错误\"", screens[2]);
            Assert.Contains(Tab + "BindPhone/State \"未绑定\"", screens[2]);
        }
    }

    [Fact]
    public void WithdrawalAmountIsCheckedBeforeAndByTheServer()
    {
        using (var run = new AppRun(AppRun.WithUser(5000)))
        {
            const string Page = "Canvas/MyWithdrawal(Clone)/";
            // Empty and 0.5 are refused on the device with no request. 60 passes the device
            // checks, so money=6000 is sent and refused against a 5000-cent balance.
            string[] screens = AppRun.Screens(run.Start(My + "click " + Tab + "Withdraw; wait 0.5; "
                + "type " + Page + "Amount ; click " + Page + "Withdraw; wait 0.3; show; "
                + "type " + Page + "Amount 0.5; click " + Page + "Withdraw; wait 0.3; show; "
                + "type " + Page + "Amount 60; click " + Page + "Withdraw; wait 0.5; show"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"提现金额不能为空\"", screens[0]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"提现金额不能小于1元\"", screens[1]);
            Assert.Contains("POST UserAccountController/userWithdrawal money=6000", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"账户余额不足\"", screens[2]);
            Assert.DoesNotContain(Page + "Done", screens[2]);
        }
        // With a zero balance the page refuses before sending anything.
        using (var run = new AppRun(AppRun.WithUser(0)))
        {
            string screen = run.Start(My + "click " + Tab + "Withdraw; wait 0.5; click Canvas/MyWithdrawal(Clone)/Withdraw; wait 0.3; show");
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"账户余额不足,不能提现\"", screen);
            Assert.DoesNotContain("userWithdrawal", run.ServerLog);
        }
    }

    [Fact]
    public void CoinBurstAddsItsCoinsOnTopOfOneSpawnChain()
    {
        // Builds the coin pool by hand: the script adds its coins under content, whose children
        // are counted after the run.
        var pool = new GameObject("Jiangchi");
        var content = new GameObject("Content");
        content.transform.SetParent(pool.transform);
        var ani = pool.AddComponent<JiangchiAniScript>();
        ani.content = content;
        Time.timeScale = 5;
        EngineLoop.Frame();
        ani.startShowJinbi();
        // 30 rounds of 10 coins, 0.2 s apart, end well within 20 s; the chain adds at most one coin
        // each 0.2 s.
        float end = Time.time + 20;
        while (Time.time < end) EngineLoop.RunFor(0.05f);
        // Counted before destroying. 301 is the 300 burst coins plus at least one from the chain;
        // 402 allows the 300 plus about 100 chain coins that fit in 20 s at one per 0.2 s, with a
        // little margin.
        int coins = content.transform.childCount;
        Object.Destroy(pool);
        // One frame after Destroy lets the deferred destroy happen, as in Unity, before another
        // case of this collection runs the engine.
        EngineLoop.Frame();
        Assert.InRange(coins, 301, 402);
    }
}
