using LitJson;
using Xunit;

// Group D: start and account.
public class AccountTests
{
    static JsonData WithUser(long money)
    {
        JsonData data = AppRun.Data();
        JsonData user = JsonMapper.ToObject("{\"id\":1,\"uuid\":100001,\"openId\":\"wx_openid_standin\",\"unionId\":\"wx_unionid_standin\",\"nickname\":\"钓友小王\",\"headIconPath\":\"\",\"phoneNum\":\"\",\"loginType\":\"wechat\",\"createTime\":1767225600000}");
        user["money"] = money;
        data["users"].Add(user);
        return data;
    }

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
            Assert.Contains("POST UserAccountController/cancleOrderRate", run.ServerLog);

            string next = run.Start("wait 2; show");
            Assert.DoesNotContain("Canvas/ProtolPage", next);
            Assert.Contains("Canvas/Splash [button]", next);
        }
    }

    [Fact]
    public void D3_WechatSignInShowsTheNicknameAndBalanceTheServerGave()
    {
        using (var run = new AppRun(WithUser(5000)))
        {
            string screen = run.Start(AppRun.SignedIn + "show");
            Assert.Contains("POST UserAccountController/login openId=wx_openid_standin", run.ServerLog);
            Assert.Contains("Canvas/HomePage/Login/Content/Nickname \"钓友小王\" [button]", screen);
            Assert.Contains("Canvas/HomePage/Login/Content/Amount \"50\"", screen);
            Assert.DoesNotContain("Content/NoLogin", screen);
        }
    }
}
