/*
 * Runs the activity (match) and forum (post) features end to end through AppRun. Each case seeds
 * data, plays a script of steps, and checks screen dumps and ServerLog. Data gives a signed-in
 * user and two more players. AddOlder clones row 0 of a table to make lists longer than one page,
 * and Gallery writes the PNG into the run's folder for cases that pick a picture. Amounts are sent
 * in cents. Two cases call TimeToolScript.TransformTime2 directly instead of running the app.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

// Group F: activities and forum.
public class ActivityForumTests
{
    /// <summary>
    /// Path prefixes as they appear in screen dumps; Act is the activity detail page and Pay the
    /// payment panel.
    /// </summary>
    const string Me = "Canvas/HomePage/Login/Content/";
    const string Acts = "Canvas/HomePage/ActivityPage/List/Content/";
    const string Act = "Canvas/OpenMapGameObject/";
    const string Posts = "Canvas/HomePage/TieziPage/List1/Content/";
    const string Post = "Canvas/TieziPage(Clone)/";
    const string Create = "Canvas/CreateActivityPage(Clone)/";
    const string NewPost = "Canvas/CreateTieziPage(Clone)/";
    const string Pay = "Canvas/AndroidManager/";
    // Signed in, on the activity or forum tab, its first list loaded.
    const string ActivityTab = AppRun.SignedIn + "click Canvas/HomePage/Tabs/Activity; wait 2.5; ";
    const string ForumTab = AppRun.SignedIn + "click Canvas/HomePage/Tabs/Tiezi; wait 2.5; ";
    // Activity 1 (周末鲫鱼友谊赛, fee 20 yuan) opened: the third row, the list being newest first.
    const string Detail = ActivityTab + "click " + Acts + "Activity_Item(Clone)[2]; wait 1.5; ";
    // A 1x1 PNG for the gallery stand-in to pick.
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";

    // The base data with the sign-in user (id 1, 5 yuan) and users 2 and 3; no new-user packets.
    static JsonData Data()
    {
        JsonData data = AppRun.WithUser(500);
        // Clearing newUser on every seeded red packet keeps the new-user offer from covering the
        // screen after sign-in.
        foreach (JsonData p in data["redMoney"]) p["newUser"] = false;
        data["users"].Add(AppRun.Row("{\"id\":2,\"uuid\":100002,\"openId\":\"o2\",\"nickname\":\"老李\",\"headIconPath\":\"\",\"phoneNum\":\"\",\"money\":0}"));
        data["users"].Add(AppRun.Row("{\"id\":3,\"uuid\":100003,\"openId\":\"o3\",\"nickname\":\"阿强\",\"headIconPath\":\"\",\"phoneNum\":\"\",\"money\":0}"));
        return data;
    }

    // Older copies of row 0 of a table, with ids and titles of their own.
    static void AddOlder(JsonData data, string table, int first, int last, Action<JsonData, int> change)
    {
        for (int i = first; i <= last; i++)
        {
            // Serialising row 0 and parsing it back gives a separate copy, so the fields set below
            // leave row 0 alone.
            JsonData row = AppRun.Row(data[table][0].ToJson());
            row["id"] = i;
            row["title"] = "旧" + i;
            // Each copy gets its own creation time, one millisecond apart.
            row["createTime"] = 1767000000000L + i;
            // The callback changes whatever else a table needs per row, such as a match's orderId,
            // which detail and sign-up requests send as msg.
            change(row, i);
            data[table].Add(row);
        }
    }

    static string Gallery(AppRun run)
    {
        // The picture is written into the run's folder, and the returned path is passed to Start
        // as gallery.
        string file = Path.Combine(run.Dir, "pick.png");
        File.WriteAllBytes(file, Convert.FromBase64String(Png));
        return file;
    }

    [Fact]
    public void F1_ActivityListPagesByDrag()
    {
        JsonData data = Data();
        AddOlder(data, "matches", 4, 6, (m, i) => m["orderId"] = "20260101080000000" + i);
        using (var run = new AppRun(data))
        {
            // The three copies make the list longer than its first page. Row [5] appears only
            // after the drag, which asks for page 2 (msg=2) and appends 旧4 there.
            string[] screens = AppRun.Screens(run.Start(ActivityTab + "show; drag Canvas/HomePage/ActivityPage/List 3000; wait 1.5; show"));
            Assert.Contains(Acts + "Activity_Item(Clone)[0]/Title \"活动主题:湖库路亚挑战\"", screens[0]);
            Assert.Contains(Acts + "Activity_Item(Clone)[2]/Fee \"￥20元\"", screens[0]);
            Assert.DoesNotContain("Activity_Item(Clone)[5]", screens[0]);
            Assert.Contains(Acts + "Activity_Item(Clone)[5]/Title \"活动主题:旧4\"", screens[1]);
            Assert.Contains("POST MatchController/getMatchByPage msg=2", run.ServerLog);
        }
    }

    [Fact]
    public void F2_ActivityDetailShowsTheMatchAndItsVenue()
    {
        using (var run = new AppRun(Data()))
        {
            string screen = run.Start(Detail + "show");
            // Row [2] is activity 1. Its detail is fetched by orderId, and the sign-up button
            // carries the fee of 20 yuan.
            Assert.Contains("POST MatchController/getMatchInfo msg=202601010800000001", run.ServerLog);
            Assert.Contains(Act + "Title \"周末鲫鱼友谊赛\"", screen);
            Assert.Contains(Act + "PeopleCount \"5人---30人\"", screen);
            Assert.Contains(Act + "FishPrice \"15元/斤\"", screen);
            Assert.Contains(Act + "Venue/Name \"青城山黑坑钓场\"", screen);
            Assert.Contains(Act + "SignUp \"报名(20元)\" [button]", screen);
        }
    }

    [Fact]
    public void F3_SignUpThenPayTheFeeStaysUnpaid()
    {
        using (var run = new AppRun(Data()))
        {
            // Sign-up opens the payment panel at 20 yuan. Sure asks the server to prepay; the
            // payment then fails in this run, and the panel closes.
            string[] screens = AppRun.Screens(run.Start(Detail + "click " + Act + "SignUp; wait 1.5; show; click " + Pay + "Sure; wait 1.5; show"));
            Assert.Contains("POST MatchController/matchSignUp msg=202601010800000001", run.ServerLog);
            Assert.Contains(Pay + "AmountPayable \"￥20\"", screens[0]);
            Assert.Contains("POST OrderController/prePayOrder orderId=", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"支付失败\"", screens[1]);
            Assert.DoesNotContain(Pay, screens[1]);
        }
    }

    [Fact]
    public void F4_PlayersOfAnActivity()
    {
        JsonData data = Data();
        // Two paid sign-up orders (type 2, status 1) for match 1, by users 2 and 3, one
        // millisecond apart.
        data["orders"].Add(AppRun.Row("{\"id\":1,\"orderId\":\"O1\",\"userId\":2,\"type\":2,\"status\":1,\"fee\":2000,\"matchId\":1,\"fishFarmId\":1,\"createTime\":1767312000000}"));
        data["orders"].Add(AppRun.Row("{\"id\":2,\"orderId\":\"O2\",\"userId\":3,\"type\":2,\"status\":1,\"fee\":2000,\"matchId\":1,\"fishFarmId\":1,\"createTime\":1767312000001}"));
        using (var run = new AppRun(data))
        {
            string screen = run.Start(Detail + "click " + Act + "Players; wait 1.5; show");
            const string Players = "Canvas/ActivityPlayerPage(Clone)/List/Content/";
            // Players are listed by order time: 老李 first, then 阿强 with number 2.
            Assert.Contains(Act + "Players/Count \"2人\"", screen);
            Assert.Contains(Players + "ActivityPlayer_Item(Clone)[0]/Nickname \"老李\"", screen);
            Assert.Contains(Players + "ActivityPlayer_Item(Clone)[1]/Number \"2\"", screen);
            Assert.Contains(Players + "ActivityPlayer_Item(Clone)[1]/Nickname \"阿强\"", screen);
            Assert.Contains("POST MatchController/getMatchSignUpUser msg=202601010800000001 page=1", run.ServerLog);
        }
    }

    [Fact]
    public void F5_ShareAndFavouriteAnActivity()
    {
        using (var run = new AppRun(Data()))
        {
            // Collect is tapped twice: first it follows (operateType=1), then it unfollows
            // (operateType=0). type=3 marks activities in these requests, and type=2 marks posts.
            string screen = run.Start(Detail + "click " + Act + "Share; wait 1; show; click " + Act + "Collect; wait 1; click " + Act + "Collect; wait 1");
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"分享成功\"", screen);
            Assert.Contains("POST ShareController/share searchId=1 type=3", run.ServerLog);
            Assert.Contains("POST FollowController/follow searchId=1 operateType=1 type=3", run.ServerLog);
            Assert.Contains("POST FollowController/follow searchId=1 operateType=0 type=3", run.ServerLog);
        }
    }

    [Fact]
    public void F6_GoToTheVenueAndNavigateWithoutAMapApp()
    {
        using (var run = new AppRun(Data()))
        {
            // Without a map app, Navigate only shows a tip. The detail page is itself
            // Canvas/OpenMapGameObject, so the venue page opened over it shows as the second of
            // that name, [1].
            string[] screens = AppRun.Screens(run.Start(Detail + "click " + Act + "Navigate; wait 1; show; click " + Act + "Venue; wait 1.5; show"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"没有下载导航软件!!\"", screens[0]);
            Assert.Contains("POST FishFarmUserController/getFishFarmDetail fishFarmId=1", run.ServerLog);
            Assert.Contains("Canvas/OpenMapGameObject[1]/", screens[1]);
        }
    }

    [Fact]
    public void F7_RemoveMyActivityAndAFavouriteFromTheirRows()
    {
        JsonData data = Data();
        // Match 2 now belongs to the signed-in user and appears under Publish; the follow row puts
        // activity 1 in the collection.
        data["matches"][1]["userId"] = 1;
        data["follows"].Add(AppRun.Row("{\"id\":1,\"userId\":1,\"type\":3,\"searchId\":1}"));
        using (var run = new AppRun(data))
        {
            const string Mine = "Canvas/MyPublishPage(Clone)/", Kept = "Canvas/MyCollectionPage(Clone)/";
            string[] screens = AppRun.Screens(run.Start(AppRun.SignedIn + "click " + Me + "Publish; wait 1.5; click " + Mine + "List/Content/Activity_Item(Clone)/Remove; wait 1; show; "
                + "click " + Mine + "Back; wait 0.5; click " + Me + "Collection; wait 1; click " + Kept + "Tabs/Activity; wait 1; show; click " + Kept + "List/Content/Activity_Item(Clone)/Remove; wait 1; show"));
            // Removing from Publish cancels by match 2's orderId.
            Assert.Contains("POST MatchController/cancelSignUpMatch msg=202601010800000002", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"删除成功!\"", screens[0]);
            Assert.Contains(Kept + "List/Content/Activity_Item(Clone)/Title \"活动主题:周末鲫鱼友谊赛\"", screens[1]);
            // The log keeps fields in the order sent: removal from a collection row sends type
            // before operateType, unlike the detail page's button in F5.
            Assert.Contains("POST FollowController/follow searchId=1 type=3 operateType=0", run.ServerLog);
            Assert.DoesNotContain("Activity_Item", screens[2]);
        }
    }

    [Fact]
    public void F8_CreateAnActivityWithPickersVenueAndPosterThenPayItsFee()
    {
        using (var run = new AppRun(Data()))
        {
            const string Search = "Canvas/SearchFishpondPage(Clone)/", Days = Create + "MatchPicker/chooseDataPanel(Clone)/";
            // The venue comes from search, not typing; both days are picked in the picker's next
            // month; the start hour is left at 9:00; and the poster comes from the gallery and is
            // uploaded before Publish.
            string[] screens = AppRun.Screens(run.Start(ActivityTab + "click Canvas/HomePage/ActivityPage/Create; wait 1; type " + Create + "Name 夜钓大赛; type " + Create + "Fee 30; "
                + "type " + Create + "Phone 13800000009; type " + Create + "MinPeople 2; type " + Create + "MaxPeople 20; type " + Create + "FishPrice 2.55; type " + Create + "FishSum 300; "
                + "click " + Create + "ChooseVenue; wait 0.5; type " + Search + "Input 锦江; wait 1; click " + Search + "List/SearchFishpondItem(Clone); wait 0.5; "
                + "click " + Create + "MatchDay; click " + Days + "Next; click " + Days + "Day20; click " + Create + "MatchEndDay; click " + Days + "Next; click " + Days + "Day21; "
                + "click " + Create + "EndHour; click " + Create + "HourPicker/chooseDataHourPanel(Clone)/Hour17; "
                + "click " + Create + "Poster; wait 1; click Canvas/choosePicture(Clone)/Capture/Sure; wait 1.5; show; click " + Create + "Publish; wait 1.5; show; "
                + "click " + Pay + "Back; wait 0.5; show; click Canvas/Panel_dialog(Clone)/Cancel; click " + Pay + "Pay; wait 1.5; show", gallery: Gallery(run)));
            Assert.Contains(Create + "Venue [input \"锦江斤塘\"]", screens[0]);
            Assert.Contains(Create + "EndHour \"17:00\"", screens[0]);
            Assert.Contains(Create + "Poster/Image [rawimage]", screens[0]);
            Assert.DoesNotContain("Poster/State", screens[0]);
            Assert.Contains("POST UploadAndDownController/uploadImg index=1 [upload", run.ServerLog);
            // The picked days depend on today's date, so the expected times are computed with
            // TransformTime2 from the dates the screen showed.
            string day = Regex.Match(screens[0], Regex.Escape(Create) + "MatchDay \"([0-9/]+)\"").Groups[1].Value;
            string endDay = Regex.Match(screens[0], Regex.Escape(Create) + "MatchEndDay \"([0-9/]+)\"").Groups[1].Value;
            Assert.Contains("\"matchStartTime\":" + TimeToolScript.TransformTime2(day, "9:00") + ",", run.ServerLog);
            Assert.Contains("\"matchEndTime\":" + TimeToolScript.TransformTime2(endDay, "17:00") + ",", run.ServerLog);
            Assert.Contains("\"fishFarmId\":2,", run.ServerLog);
            // Money goes in cents: a fee of 30 yuan becomes 3000, and a fish price of 2.55 becomes
            // 255.
            Assert.Contains("\"fee\":3000,", run.ServerLog);
            Assert.Contains("\"posterImgPath\":\"/upload/1.png\"", run.ServerLog);
            Assert.Contains("\"fishPerJinPrice\":255,", run.ServerLog);
            Assert.Contains(Pay + "Total \"￥10\"", screens[1]);
            // Back on the payment panel asks to confirm giving up; Cancel keeps the panel. Paying
            // by WeChat without using the balance then fails.
            Assert.Contains("Canvas/Panel_dialog(Clone)/Title \"确认取消创建活动\"", screens[2]);
            Assert.Contains("userLeftAmount=False payMethod=wxPay", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"支付失败\"", screens[3]);
        }
    }

    [Fact]
    public void F9_ForumListsPagedAndSwitched()
    {
        JsonData data = Data();
        // Four copies push the general list past its first page. Post 8 is a recruiting post (type
        // 2) tied to match 1.
        AddOlder(data, "posts", 4, 7, (p, i) => { });
        data["posts"].Add(AppRun.Row("{\"id\":8,\"userId\":2,\"title\":\"招募钓友\",\"content\":\"招募钓友：周末比赛一起来，写满十个字以上。\",\"type\":2,\"createTime\":1767500000000,\"matchId\":1,\"pictures\":[]}"));
        using (var run = new AppRun(data))
        {
            // The drag loads page 2 of List1 and appends 旧4 at [6]. The Huodong tab switches to
            // List2, which holds only the recruiting post, and hides List1.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "show; drag Canvas/HomePage/TieziPage/List1 3000; wait 1.5; show; click Canvas/HomePage/TieziPage/Kinds/Huodong; wait 1.5; show"));
            Assert.Contains(Posts + "TieZi_Item(Clone)[0]/Title \"推荐几个成都钓点\"", screens[0]);
            Assert.DoesNotContain("TieZi_Item(Clone)[5]", screens[0]);
            Assert.Contains(Posts + "TieZi_Item(Clone)[6]/Title \"旧4\"", screens[1]);
            Assert.Contains("POST PostController/getPostList page=1 type=1", run.ServerLog);
            Assert.Contains("Canvas/HomePage/TieziPage/List2/Content/TieZi_Item(Clone)/Title \"招募钓友\"", screens[2]);
            Assert.DoesNotContain("List1", screens[2]);
        }
    }

    [Fact]
    public void F9_ARowTakesItsLikeAfterARefreshDroppedAPost()
    {
        JsonData data = Data();
        data["posts"][0]["createTime"] = 1767600000000L;
        using (var run = new AppRun(data))
        {
            const string Mine = "Canvas/MyPublishPage(Clone)/";
            // The signed-in user's post is removed from Publish, so back on the forum the list has
            // one post fewer. Liking row [1] must then like the post that row now shows, id 2, and
            // update its count.
            string screen = run.Start(ForumTab + "click Canvas/HomePage/Tabs/Myself; wait 0.5; click " + Me + "Publish; wait 1.5; click " + Mine + "Tabs/Tiezi; wait 1; "
                + "click " + Mine + "List/Content/TieZi_Item(Clone)/Remove; wait 1.5; click " + Mine + "Back; wait 0.5; click Canvas/HomePage/Tabs/Tiezi; wait 1; "
                + "click " + Posts + "TieZi_Item(Clone)[1]/Actions/Like; wait 1; show");
            Assert.Contains("POST PostController/updatePostPraiseNum id=2 type=1", run.ServerLog);
            Assert.Contains(Posts + "TieZi_Item(Clone)[1]/Title \"新手求教调漂\"", screen);
            Assert.Contains(Posts + "TieZi_Item(Clone)[1]/Likes \"1\"", screen);
            Assert.DoesNotContain("TieZi_Item(Clone)[2]", screen);
        }
    }

    [Fact]
    public void F10_PostWithItsCommentsPaged()
    {
        JsonData data = Data();
        for (int i = 1; i <= 7; i++)
            data["comments"].Add(AppRun.Row("{\"id\":" + i + ",\"type\":2,\"postId\":2,\"userId\":3,\"comment\":\"评论" + i + "\",\"createTime\":" + (1767400000000L + i) + "}"));
        using (var run = new AppRun(data))
        {
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click " + Posts + "TieZi_Item(Clone)[1]; wait 1.5; show; drag " + Post + "List 3000; wait 1.5; show"));
            Assert.Contains(Post + "List/Content/Body \"    新手求教调漂：这是帖子正文，写满十个字以上的内容。\"", screens[0]);
            Assert.Contains(Post + "List/Content/CommentCount \"7\"", screens[0]);
            // Newest first, five per page: [0] is 评论7 down to [4], 评论3, and the drag adds 评论2 and
            // 评论1 as [5] and [6]. The count shows all 7 before page 2 loads, and bodies start with
            // spaces.
            Assert.Contains("Comment_Item(Clone)[4]/Body \"     评论3\"", screens[0]);
            Assert.DoesNotContain("Comment_Item(Clone)[5]", screens[0]);
            Assert.Contains("POST CommentController/getCommentList searchId=2 type=2 page=1", run.ServerLog);
            Assert.Contains("Comment_Item(Clone)[6]/Body \"     评论1\"", screens[1]);
        }
    }

    [Fact]
    public void F11_LikeFavouriteAndUnfavouriteAPost()
    {
        using (var run = new AppRun(Data()))
        {
            // Like raises the count to 1 and marks it. Follow is tapped twice, following and then
            // unfollowing, and its count returns to 0.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click " + Posts + "TieZi_Item(Clone)[1]; wait 1.5; click " + Post + "Bar/Like; wait 1; click " + Post + "Bar/Follow; wait 1; show; "
                + "click " + Post + "Bar/Follow; wait 1; show"));
            Assert.Contains("POST PostController/updatePostPraiseNum id=2 type=1", run.ServerLog);
            Assert.Contains(Post + "Bar/Like/Count \"1\"", screens[0]);
            Assert.Contains(Post + "Bar/Like/Liked [image]", screens[0]);
            Assert.Contains(Post + "Bar/Follow/Followed [image]", screens[0]);
            Assert.Contains("POST FollowController/follow searchId=2 type=2 operateType=1", run.ServerLog);
            Assert.Contains("POST FollowController/follow searchId=2 type=2 operateType=0", run.ServerLog);
            Assert.Contains(Post + "Bar/Follow/Count \"0\"", screens[1]);
            Assert.DoesNotContain("Followed", screens[1]);
        }
    }

    [Fact]
    public void F12_ShareAPostFromItsRow()
    {
        using (var run = new AppRun(Data()))
        {
            // Sharing from a list row sends type=2 for posts and updates that row's share count.
            string screen = run.Start(ForumTab + "click " + Posts + "TieZi_Item(Clone)[1]/Actions/Share; wait 1; show");
            Assert.Contains("POST ShareController/share searchId=2 type=2", run.ServerLog);
            Assert.Contains(Posts + "TieZi_Item(Clone)[1]/Shares \"2\"", screen);
            Assert.Contains("/Body \"分享成功\"", screen);
        }
    }

    [Fact]
    public void F13_CommentOnAPostButNotWithEmptyText()
    {
        using (var run = new AppRun(Data()))
        {
            const string Write = "Canvas/TieziPinlunPage(Clone)/";
            // Send on an empty comment sends nothing, so the log holds exactly one sendComment,
            // the one with text. The new comment appears on the post, and the writing page closes.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click " + Posts + "TieZi_Item(Clone)[2]; wait 1.5; click " + Post + "Write; click " + Write + "Send; wait 1; show; "
                + "type " + Write + "Comment 第一条评论; click " + Write + "Send; wait 1.5; show"));
            Assert.Contains(Write + "Comment [input \"\"]", screens[0]);
            Assert.Single(Regex.Matches(run.ServerLog, "sendComment"));
            Assert.Contains("POST CommentController/sendComment insertId=1 type=2 comment=第一条评论", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"发表成功\"", screens[1]);
            Assert.Contains(Post + "List/Content/Comments/Comment_Item(Clone)/Body \"     第一条评论\"", screens[1]);
            Assert.DoesNotContain(Write, screens[1]);
        }
    }

    [Fact]
    public void F14_SeeAPostsPictureLarge()
    {
        JsonData data = Data();
        // The seed maps the picture's path to the PNG, and posts[1] gets that picture; the test
        // opens row [1] and taps Pic0.
        data["images"] = AppRun.Row("{\"/upload/p1.png\":\"" + Png + "\"}");
        data["posts"][1]["pictures"].Add(AppRun.Row("{\"picPath\":\"/upload/p1.png\",\"listPicPath\":\"/upload/p1.png\"}"));
        using (var run = new AppRun(data))
        {
            // Tapping the picture opens it large; tapping the large view closes it.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click " + Posts + "TieZi_Item(Clone)[1]; wait 1.5; click " + Post + "List/Content/Pics/Pic0; wait 1; show; click Canvas/TieziBigPic(Clone); show"));
            Assert.Contains("Canvas/TieziBigPic(Clone)/Picture [rawimage]", screens[0]);
            Assert.DoesNotContain("TieziBigPic", screens[1]);
        }
    }

    [Fact]
    public void F15_PublishARecruitingPostWithPictures()
    {
        JsonData data = Data();
        // Match 2 belongs to the signed-in user, so it is offered as the recruiting post's
        // activity and sent as matchId=2.
        data["matches"][1]["userId"] = 1;
        using (var run = new AppRun(data))
        {
            // Each picked slot shows its picture, and the next slot becomes a button. Pictures are
            // uploaded in small and big sizes, and their paths go with the post.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click Canvas/HomePage/TieziPage/Create; wait 2; type " + NewPost + "Title 周末招人; type " + NewPost + "Content 周末比赛缺两个人，一起来钓鱼吧！; "
                + "click " + NewPost + "Pics/Pic0; wait 1; click " + NewPost + "Pics/Pic1; wait 1; show; click " + NewPost + "Kinds/Recruiting; click " + NewPost + "Publish; wait 1; show", gallery: Gallery(run)));
            Assert.Contains(NewPost + "Activity/Label \"免费体验钓鱼日\"", screens[0]);
            Assert.Contains(NewPost + "Pics/Pic1/Image [rawimage]", screens[0]);
            Assert.Contains(NewPost + "Pics/Pic2 [button]", screens[0]);
            Assert.Contains("POST UploadAndDownController/uploadImgSaveSmallAndBig index=1 [upload", run.ServerLog);
            Assert.Contains("content=周末比赛缺两个人，一起来钓鱼吧！ postType=2 matchId=2 picPathList=[\"/upload/1.", run.ServerLog);
            Assert.Contains("Canvas/TipsPage2(Clone)/Body \"发布成功!!!\"", screens[1]);
            Assert.DoesNotContain(NewPost, screens[1]);
        }
    }

    [Fact]
    public void F15_PublishAPostAfterSigningInFromItsPage()
    {
        using (var run = new AppRun(Data()))
        {
            // When not signed in, Create leads to the sign-in prompt. After signing in, the page
            // opens and a normal post (postType=1) is sent with matchId=1.
            string screen = run.Start(AppRun.Home + "click Canvas/HomePage/Tabs/Tiezi; wait 1; click Canvas/HomePage/TieziPage/Create; wait 1; click Canvas/ToLogIn/Go; wait 2; "
                + "type " + NewPost + "Title 周末钓鱼; type " + NewPost + "Content 周末一起去钓鱼吧，欢迎大家来！; click " + NewPost + "Publish; wait 1; show");
            Assert.Contains("POST PostController/publishPost title=周末钓鱼 content=周末一起去钓鱼吧，欢迎大家来！ postType=1 matchId=1", run.ServerLog);
            Assert.Contains("Canvas/TipsPage2(Clone)/Body \"发布成功!!!\"", screen);
        }
    }

    [Fact]
    public void CreateActivityChecksItsFields()
    {
        using (var run = new AppRun(Data()))
        {
            const string Search = "Canvas/SearchFishpondPage(Clone)/";
            // Every field is filled, but the venue is typed rather than picked, and MinPeople 30
            // is above MaxPeople 20.
            string fill = "type " + Create + "Name 夜钓大赛; type " + Create + "Fee 30; type " + Create + "Phone 13800000009; type " + Create + "MinPeople 30; "
                + "type " + Create + "MaxPeople 20; type " + Create + "FishPrice 12; type " + Create + "FishSum 300; type " + Create + "Venue 锦江斤塘; ";
            string[] screens = AppRun.Screens(run.Start(ActivityTab + "click Canvas/HomePage/ActivityPage/Create; wait 1; click " + Create + "Publish; wait 0.5; show; " + fill
                + "click " + Create + "Publish; wait 0.5; show; click " + Create + "ChooseVenue; wait 0.5; type " + Search + "Input 锦江; wait 1; click " + Search + "List/SearchFishpondItem(Clone); wait 0.5; "
                + "click " + Create + "Publish; wait 1; show"));
            // A typed venue counts as missing, so the second Publish is refused too. Only one
            // createMatch request is sent, and it is refused with the form kept.
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"请填写完整信息!!\"", screens[0]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"请填写完整信息!!\"", screens[1]);
            Assert.Single(Regex.Matches(run.ServerLog, "createMatch"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"活动信息不正确\"", screens[2]);
            Assert.Contains(Create + "Name [input \"夜钓大赛\"]", screens[2]);
        }
    }

    [Fact]
    public void PickerDatesAreReadAsBeijingTime()
    {
        // Picker dates are Beijing time (UTC+8): 1970/1/1 9:00 is 01:00 UTC, which is 3600000 ms.
        // 9:00 to 17:00 is 8 hours. A date with dashes or an hour without minutes gives 0.
        Assert.Equal(3600000L, TimeToolScript.TransformTime2("1970/1/1", "9:00"));
        Assert.Equal(8 * 3600000L, TimeToolScript.TransformTime2("2027/2/20", "17:00") - TimeToolScript.TransformTime2("2027/2/20", "9:00"));
        Assert.Equal(0L, TimeToolScript.TransformTime2("2027-2-20", "9:00"));
        Assert.Equal(0L, TimeToolScript.TransformTime2("2027/2/20", "9"));
    }

    [Fact]
    public void PublishPostChecksAndACancelledPickUploadsNothing()
    {
        using (var run = new AppRun(Data()))
        {
            // No gallery path is passed, so tapping Pic0 picks nothing: there is no upload and no
            // picture slot. Content of three characters is below the ten-character minimum.
            string[] screens = AppRun.Screens(run.Start(ForumTab + "click Canvas/HomePage/TieziPage/Create; wait 2; click " + NewPost + "Pics/Pic0; wait 0.5; type " + NewPost + "Title 周末招人; "
                + "type " + NewPost + "Content 太短了; click " + NewPost + "Publish; wait 0.5; show; type " + NewPost + "Content 周末比赛缺两个人，一起来钓鱼吧！; click " + NewPost + "Kinds/Recruiting; "
                + "wait 1.5; click " + NewPost + "Publish; wait 0.5; show"));
            Assert.DoesNotContain("uploadImg", run.ServerLog);
            Assert.DoesNotContain("Pics/Pic0/Image", screens[0]);
            Assert.DoesNotContain("Pics/Pic1", screens[0]);
            Assert.Contains("Canvas/TipsPage3(Clone)/Body \"帖子内容最少10个字！\"", screens[0]);
            // Switching to recruiting and publishing again is refused as incomplete, and no post
            // is ever sent.
            Assert.Contains("Canvas/TipsPage3(Clone)/Body \"填写数据不全！\"", screens[1]);
            Assert.DoesNotContain("publishPost", run.ServerLog);
        }
    }

    [Fact]
    public void SignUpIsRefusedWhenBoughtOrClosed()
    {
        JsonData data = Data();
        // User 1 already holds a paid order for match 1.
        data["orders"].Add(AppRun.Row("{\"id\":1,\"orderId\":\"O1\",\"userId\":1,\"type\":2,\"status\":1,\"fee\":2000,\"matchId\":1,\"fishFarmId\":1,\"createTime\":1767312000000}"));
        using (var run = new AppRun(data))
        {
            string[] screens = AppRun.Screens(run.Start(Detail + "click " + Act + "SignUp; wait 0.5; show; click " + Act + "Back; wait 0.5; click " + Acts + "Activity_Item(Clone)[0]; wait 1.5; "
                + "click " + Act + "SignUp; wait 1; show"));
            // The detail marks the ticket as bought, and SignUp only shows a tip without a
            // request. Activity [0] does send matchSignUp, and the answer says it has not started.
            Assert.Contains(Act + "SignUp \"已买票\" [button]", screens[0]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"已报名\"", screens[0]);
            Assert.Contains("POST MatchController/matchSignUp msg=202601010800000003", run.ServerLog);
            Assert.DoesNotContain("matchSignUp msg=202601010800000001", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"活动未开始\"", screens[1]);
        }
    }
}
