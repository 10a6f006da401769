/*
 * Runs end to end through the venue screens. Each test builds seed data, runs the app through
 * AppRun with a script of clicks, drags, typing, waits and show commands, then checks the screen
 * printed by each show and the server log. Shared script prefixes open the first venue, optionally
 * after signing in, and go on to buy its first package, and tests extend them. WithUser seeds a
 * user with a balance and held red packets; Say builds the line a tip shows in a screen dump.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Xunit;

// Group E: venues.
public class VenueTests
{
    /// <summary>
    /// Object paths as they appear in screen dumps; script commands and assertions use the same
    /// strings.
    /// </summary>
    const string List = "Canvas/HomePage/ShouyePage/List";
    const string Venue = "Canvas/OpenMapGameObject";
    const string Order = "Canvas/CommitOrderPage(Clone)";
    const string Confirm = "Canvas/AndroidManager";
    const string Ticket = "Canvas/OrderElectronicTicket(Clone)";
    /// <summary>
    /// Ends in a space so Say can append the quoted text directly.
    /// </summary>
    const string Tip = "Canvas/TipsPage(Clone)/Body ";
    // The first venue of the list (青城山黑坑钓场) opened, with or without signing in first.
    const string OpenVenue = "wait 1; click " + List + "/Content/Fishpond_Item(Clone)[0]; wait 1.5; ";
    /// <summary>
    /// Every prefix ends in "; " so a test can append further commands directly.
    /// </summary>
    const string SignedInVenue = AppRun.SignedIn + "click Canvas/HomePage/Tabs/Shouye; " + OpenVenue;
    // Its first package (30元/1人) bought: the confirm page shows.
    const string BuyFirstPackage = SignedInVenue + "click " + Venue + "/Buy; wait 0.5; click " + Order + "/Commit; wait 1; ";

    /// <summary>
    /// Base64 image bytes served for each seeded picture path in E4.
    /// </summary>
    const string Pixel = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGMwaDgAAAJUAXHIMWMAAAAAAElFTkSuQmCC";

    // The stand-in WeChat user with some balance, holding the new-user packets (so none is offered) and the given ones.
    static JsonData WithUser(long money, params int[] packets)
    {
        JsonData data = AppRun.WithUser(money);
        // Row ids count up from 1 in order: WithUser(0, 5) gives rows 1, 2 and 3 holding packets
        // 1, 2 and 5, all unused.
        int id = 1;
        foreach (int packet in new[] { 1, 2 }.Concat(packets))
        {
            data["userRedMoney"].Add(AppRun.Row("{\"id\":" + id++ + ",\"userId\":1,\"redMoneyId\":" + packet + ",\"used\":false,\"createTime\":1767312000000}"));
        }
        return data;
    }

    static string Say(string text)
    {
        // Tip followed by the text in double quotes, so Say("分享成功") must match the tip line
        // exactly, punctuation included.
        return Tip + "\"" + text + "\"";
    }

    /// <summary>
    /// The first page shows items [0] to [4] with no [5]. Dragging up requests page 1 and reaches
    /// item [6]. Dragging down reloads, so the list is back to five items.
    /// </summary>
    [Fact]
    public void E1_VenueListPagesByDragUpAndRefreshesByDragDown()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "show; drag " + List + " 3000; wait 2; show; drag " + List + " -3000; wait 2; show"));
            Assert.Contains(List + "/Content/Fishpond_Item(Clone)[4]/Name \"府河江河钓段\"", screens[0]);
            Assert.DoesNotContain("Fishpond_Item(Clone)[5]", screens[0]);
            Assert.Contains(List + "/Content/Fishpond_Item(Clone)[6]/Name \"双流路亚基地\"", screens[1]);
            Assert.Contains("Fishpond_Item(Clone)[4]/Name", screens[2]);
            Assert.DoesNotContain("Fishpond_Item(Clone)[5]", screens[2]);
            Assert.Contains("getFishFarmList page=1", run.ServerLog);
        }
    }

    [Fact]
    public void E2_ChoosingProvinceAndCityShowsThatCitysVenues()
    {
        JsonData data = AppRun.Data();
        // Built from venue 0's JSON text, then given its own id, name and city code.
        JsonData venue = AppRun.Row(data["venues"][0].ToJson());
        venue["id"] = 8;
        venue["name"] = "珠江钓鱼公园";
        venue["cityId"] = "440100";
        data["venues"].Add(venue);
        using (var run = new AppRun(data))
        {
            const string Page = "Canvas/ChooseCityPage(Clone)";
            // Province [1] is chosen, then its only city; the city label and the server calls show
            // the codes 440000 and 440100.
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "click Canvas/HomePage/ShouyePage/City; wait 1; click " + Page
                + "/Provinces/ChooseProvinceItem(Clone)[1]; wait 1; show; click " + Page + "/Cities/ChooseCityItem(Clone); wait 1; show"));
            Assert.Contains(Page + "/Provinces/ChooseProvinceItem(Clone)[1] [toggle on]", screens[0]);
            Assert.Contains(Page + "/Cities/ChooseCityItem(Clone)/Name \"广州市\"", screens[0]);
            Assert.Contains("Canvas/HomePage/ShouyePage/City \"广州\"", screens[1]);
            Assert.Contains(List + "/Content/Fishpond_Item(Clone)/Name \"珠江钓鱼公园\"", screens[1]);
            // No indexed item means the list holds a single venue.
            Assert.DoesNotContain("Fishpond_Item(Clone)[", screens[1]);
            Assert.Contains("getAllCityByProvinceId provinceId=440000", run.ServerLog);
            Assert.Contains("getFishFarmList page=0 cityId=440100", run.ServerLog);
        }
    }

    /// <summary>
    /// The search for 湖库 must list one venue, with no [ index, and opening it must close the search
    /// page.
    /// </summary>
    [Fact]
    public void E3_SearchByNameListsMatchesAndOpensTheChosenVenue()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            const string Page = "Canvas/SearchFishpondPage(Clone)";
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "click Canvas/HomePage/ShouyePage/Search; wait 1.5; type " + Page
                + "/Input 湖库; wait 1; show; click " + Page + "/List/SearchFishpondItem(Clone); wait 1.5; show"));
            Assert.Contains(Page + "/List/SearchFishpondItem(Clone)/Name \"三岔湖库钓点\"", screens[0]);
            Assert.DoesNotContain("SearchFishpondItem(Clone)[", screens[0]);
            Assert.Contains(Venue + "/Title \"三岔湖库钓点\"", screens[1]);
            Assert.DoesNotContain(Page, screens[1]);
            // The venue has no prices: its page still shows its kind and its (empty) comments.
            Assert.Contains(Venue + "/Kind \"湖库\"", screens[1]);
            Assert.Contains(Venue + "/CommentCount \"(0条评论)\"", screens[1]);
            Assert.Contains("searchFishFarm searchInfo=湖库", run.ServerLog);
            Assert.Contains("getFishFarmDetail fishFarmId=4", run.ServerLog);
            Assert.Contains("getCommentList searchId=4", run.ServerLog);
        }
    }

    [Fact]
    public void E4_VenueDetailShowsItsPicturesPagerPricesAndInfo()
    {
        JsonData data = AppRun.Data();
        // Replaces any images map in the seed data before the three picture paths are added.
        data["images"] = new JsonData();
        for (int i = 1; i <= 3; i++)
        {
            // Pictures 1 to 3 of venue 1, so the pager reads 1/3 and no Pic4 exists.
            data["venuePictures"].Add(AppRun.Row("{\"id\":" + i + ",\"fishFarmId\":1,\"picPath\":\"/fishFarmPic/1_" + i + ".png\",\"picIndex\":" + i + "}"));
            data["images"]["/fishFarmPic/1_" + i + ".png"] = Pixel;
        }
        using (var run = new AppRun(data))
        {
            string screen = run.Start(AppRun.Home + OpenVenue + "show");
            Assert.Contains(Venue + "/Pictures/Pic3 [rawimage]", screen);
            Assert.DoesNotContain("Pictures/Pic4", screen);
            Assert.Contains(Venue + "/Pager/Num \"1/3\"", screen);
            Assert.Contains(Venue + "/Price \"30元/4小时\"", screen);
            Assert.Contains(Venue + "/Wechat \"钓场主微信:fish0001\"", screen);
            Assert.Contains(Venue + "/Intro \"青城山黑坑钓场，水质清澈，鱼情稳定，停车方便。\"", screen);
            Assert.Contains(Venue + "/GroupBuy [button]", screen);
            Assert.Contains("GET /fishFarmPic/1_2.png", run.ServerLog);
        }
    }

    /// <summary>
    /// Comment i is created i minutes after the base time, so comment 7 is newest and shows first
    /// at [0]. Page 0 holds five ([5] absent), and dragging up fetches page 1, putting comment 1
    /// last at [6].
    /// </summary>
    [Fact]
    public void E5_VenueCommentsPageByDragUp()
    {
        JsonData data = WithUser(0);
        for (int i = 1; i <= 7; i++)
        {
            data["comments"].Add(AppRun.Row("{\"id\":" + i + ",\"type\":1,\"fishFarmId\":1,\"userId\":1,\"comment\":\"评论" + i + "\",\"createTime\":" + (1767312000000L + i * 60000) + "}"));
        }
        using (var run = new AppRun(data))
        {
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + OpenVenue + "show; drag " + Venue + "/Comments 3000; wait 1; show"));
            Assert.Contains(Venue + "/CommentCount \"(7条评论)\"", screens[0]);
            Assert.Contains(Venue + "/Comments/Content/Comment_Item(Clone)[0]/Body \"     评论7\"", screens[0]);
            Assert.DoesNotContain("Comment_Item(Clone)[5]", screens[0]);
            Assert.Contains(Venue + "/Comments/Content/Comment_Item(Clone)[6]/Body \"     评论1\"", screens[1]);
            Assert.Contains("getCommentList searchId=1 type=1 page=1", run.ServerLog);
        }
    }

    /// <summary>
    /// Sending with no text gives the empty-input tip and keeps the page. After typing, the comment
    /// joins the venue's list and the page closes.
    /// </summary>
    [Fact]
    public void E6_WriteACommentAndGetTheTipOnEmptyText()
    {
        using (var run = new AppRun(WithUser(0)))
        {
            const string Page = "Canvas/pinglun_Page(Clone)";
            string[] screens = AppRun.Screens(run.Start(SignedInVenue + "click " + Venue + "/Comment; click " + Page + "/Send; show; type "
                + Page + "/Input 鱼口不错; click " + Page + "/Send; wait 1; show"));
            Assert.Contains(Say("请先输入评论内容"), screens[0]);
            Assert.Contains(Venue + "/Comments/Content/Comment_Item(Clone)/Body \"     鱼口不错\"", screens[1]);
            Assert.Contains(Say("发表成功"), screens[1]);
            Assert.DoesNotContain(Page, screens[1]);
            Assert.Contains("sendComment insertId=1 type=1 comment=鱼口不错", run.ServerLog);
        }
    }

    /// <summary>
    /// Two clicks on Collection send operateType 1 then 0, and the Collected image shows only after
    /// the first.
    /// </summary>
    [Fact]
    public void E7_FavouriteAndUnfavouriteAVenue()
    {
        using (var run = new AppRun(WithUser(0)))
        {
            string[] screens = AppRun.Screens(run.Start(SignedInVenue + "click " + Venue + "/Collection; wait 0.5; show; click " + Venue + "/Collection; wait 0.5; show"));
            Assert.Contains(Venue + "/Collection/Collected [image]", screens[0]);
            Assert.Contains(Say("收藏成功"), screens[0]);
            Assert.DoesNotContain("Collection/Collected", screens[1]);
            Assert.Contains(Say("取消收藏成功"), screens[1]);
            Assert.Contains("follow searchId=1 type=1 operateType=1", run.ServerLog);
            Assert.Contains("follow searchId=1 type=1 operateType=0", run.ServerLog);
        }
    }

    /// <summary>
    /// Sharing posts the venue's id with type 1 and shows the success tip.
    /// </summary>
    [Fact]
    public void E8_ShareAVenue()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string screen = run.Start(AppRun.Home + OpenVenue + "click " + Venue + "/Share; wait 0.5; show");
            Assert.Contains(Say("分享成功"), screen);
            Assert.Contains("POST ShareController/share searchId=1 type=1", run.ServerLog);
        }
    }

    /// <summary>
    /// Call opens a page with the venue's phone number, and its own Call button hands a tel: URL to
    /// OpenURL, seen in the run's output.
    /// </summary>
    [Fact]
    public void E9_CallTheVenueOpensTheDialUrl()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string output = run.Start(AppRun.Home + OpenVenue + "click " + Venue + "/Call; wait 0.5; show; click Canvas/CallPhonePage(Clone)/Call");
            Assert.Contains("Canvas/CallPhonePage(Clone)/Phone \"13900000001\"", output);
            Assert.Contains("OpenURL: tel://13900000001", output);
        }
    }

    /// <summary>
    /// With no map app available, Navigate only shows the tip.
    /// </summary>
    [Fact]
    public void E10_NavigateWithoutAMapAppGetsTheAppsTip()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string screen = run.Start(AppRun.Home + OpenVenue + "click " + Venue + "/Navigate; wait 0.5; show");
            Assert.Contains(Say("没有下载导航软件!!"), screen);
        }
    }

    /// <summary>
    /// WithUser(0) holds packets 1 and 2 only, so the venue's packet 5 is unclaimed. BigRed shows,
    /// then opens the coupon page and disappears from the venue, and clicking the first item marks
    /// it received.
    /// </summary>
    [Fact]
    public void E11_ClaimAVenueRedPacket()
    {
        using (var run = new AppRun(WithUser(0)))
        {
            const string Item = "Canvas/CoupondPage(Clone)/List/CoupondItem(Clone)[0]";
            string[] screens = AppRun.Screens(run.Start(SignedInVenue + "show; click " + Venue + "/BigRed; wait 1; show; click " + Item + "; wait 1; show"));
            Assert.Contains(Venue + "/BigRed [button]", screens[0]);
            Assert.DoesNotContain(Venue + "/BigRed", screens[1]);
            Assert.Contains(Item + "/Money \"<size=60>￥ </size>3<size=60> 红包</size>\"", screens[1]);
            Assert.DoesNotContain(Item + "/Received", screens[1]);
            Assert.Contains(Item + "/Received \"已领取\"", screens[2]);
            Assert.Contains(Say("领取成功"), screens[2]);
            Assert.Contains("getFishFarmRedMoney fishFarmId=1 redMoneyId=5", run.ServerLog);
        }
    }

    [Fact]
    public void E12_BuyATicketPackageAndByGroupBuy()
    {
        // Two seeded orders of userId 9 on group buy 1 make the order page show a current count of
        // 2.
        JsonData data = WithUser(0);
        for (int i = 1; i <= 2; i++)
        {
            data["orders"].Add(AppRun.Row("{\"id\":" + i + ",\"orderId\":\"20260101000000000" + i + "\",\"userId\":9,\"type\":4,\"groupBuyId\":1,\"fishFarmId\":1,\"fee\":3000,\"status\":1,\"ticketNum\":1}"));
        }
        using (var run = new AppRun(data))
        {
            // Package 2 is chosen before committing, so the confirm page shows 50元/2人 and the
            // server gets ticketsNum=2. The group buy then commits one ticket at 26元.
            string[] screens = AppRun.Screens(run.Start(SignedInVenue + "click " + Venue + "/Buy; wait 0.5; show; click " + Order + "/Packages/Package2; click "
                + Order + "/Commit; wait 1; show; click " + Confirm + "/Back; click " + Order + "/Back; click " + Venue + "/GroupBuy; wait 0.5; show; click "
                + Order + "/Commit; wait 1; show"));
            Assert.Contains(Order + "/Packages/Package1 \"套餐一:30元/1人\" [toggle on]", screens[0]);
            Assert.Contains(Order + "/Notice \"购票后当天有效，每张票限一人垂钓。\"", screens[0]);
            Assert.Contains(Confirm + "/Ticket/Fares \"50元/2人\"", screens[1]);
            Assert.Contains(Confirm + "/AmountPayable \"￥50\"", screens[1]);
            Assert.Contains(Order + "/GroupBuy/CurrentCount \"当前拼单：2\"", screens[2]);
            Assert.Contains(Confirm + "/Ticket/Fares \"26元/单\"", screens[3]);
            Assert.Contains(Confirm + "/AmountPayable \"￥26\"", screens[3]);
            Assert.Contains("buyFishTicket fishFarmId=1 fishFarmPriceId=2 ticketsNum=2", run.ServerLog);
            Assert.Contains("groupBuyFishTicket fishFarmId=1 fishTicketGroupBuyId=1 ticketsNum=1", run.ServerLog);
        }
    }

    /// <summary>
    /// Worked price: the 30元 package less the 5元 platform packet and the 3元 merchant packet gives
    /// 22元. The online payment answers unpaid, so both the confirm and ticket pages are gone and no
    /// QR code is requested.
    /// </summary>
    [Fact]
    public void E13_ChosenCouponsLowerThePriceAndWechatPayAnswersUnpaid()
    {
        using (var run = new AppRun(WithUser(0, 5)))
        {
            const string Coupon = Confirm + "/RedEnvelopes/List/UseCoupondItem(Clone)";
            string[] screens = AppRun.Screens(run.Start(BuyFirstPackage + "show; click " + Confirm + "/PlatformRedEnvelope; click " + Coupon + "[0]; click "
                + Confirm + "/MerchantsRedEnvelope; click " + Coupon + "; show; click " + Confirm + "/Sure; wait 1; show"));
            Assert.Contains(Confirm + "/AmountPayable \"￥30\"", screens[0]);
            Assert.Contains(Confirm + "/PlatformRedEnvelope/Value \"-5元\"", screens[1]);
            Assert.Contains(Confirm + "/MerchantsRedEnvelope/Value \"-3元\"", screens[1]);
            Assert.Contains(Confirm + "/AmountPayable \"22元\"", screens[1]);
            Assert.Contains(Say("支付失败"), screens[2]);
            Assert.DoesNotContain(Confirm, screens[2]);
            Assert.DoesNotContain(Ticket, screens[2]);
            // Row 1 holds packet 1, the platform choice, and packet 5 is the merchant one;
            // userLeftAmount is False because Wallet was not clicked, unlike E14.
            Assert.Contains("systemRedMoneyId=1 redMoneyUserId=1 fishFarmRedMoneyId=5 userLeftAmount=False payMethod=wxPay", run.ServerLog);
            Assert.DoesNotContain("getQRCode", run.ServerLog);
        }
    }

    /// <summary>
    /// Pays the first package from a 5000 balance through the wallet. The ticket page shows its QR
    /// code and validity dates, and after a check-in posted from outside the app, its polling shows
    /// the checked-in tip.
    /// </summary>
    [Fact]
    public async Task E14_PaidTicketShowsItsQrCodeAndTheCheckInThePollingSees()
    {
        using (var run = new AppRun(WithUser(5000)))
        {
            // The venue's scanner: checks the ticket in once the ticket page polls.
            Task scan = Task.Run(() =>
            {
                // Waits up to 600 × 100 ms, 60 s, for the ticket page's first status poll, then
                // takes the order id from the logged getQRCode request.
                for (int i = 0; i < 600 && !run.ServerLog.Contains("getTicketCheckStatus"); i++) Thread.Sleep(100);
                string orderId = Regex.Match(run.ServerLog, @"getQRCode orderId=(\d+)").Groups[1].Value;
                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // Posts the check-in straight to the server on run.Port, as the venue's
                    // scanner would.
                    web.UploadString("http://127.0.0.1:" + run.Port + "/appServer/controller/OrderController/checkMatchTicket", "orderId=" + orderId);
                }
            });
            string[] screens = AppRun.Screens(run.Start(BuyFirstPackage + "click " + Confirm + "/Wallet; click " + Confirm + "/Sure; wait 1; show; wait 1.5; show"));
            await scan;
            Assert.Contains(Ticket + "/QrCode [rawimage]", screens[0]);
            Assert.Matches(Regex.Escape(Ticket) + "/Time \"\\d{4}\\.\\d\\d\\.\\d\\d-", screens[0]);
            Assert.Contains(Say("已检票"), screens[1]);
            Assert.Contains("userLeftAmount=True", run.ServerLog);
            // The pattern needs a status poll logged after the check-in, not only before it.
            Assert.Matches("checkMatchTicket orderId=\\d+\\s+POST OrderController/getTicketCheckStatus", run.ServerLog);
        }
    }

    /// <summary>
    /// Sharing a wallet-paid order posts shareOrder with its id, closes the ticket page and shows a
    /// reward of 2.
    /// </summary>
    [Fact]
    public void E15_SharingAPaidOrderGivesTheShareReward()
    {
        using (var run = new AppRun(WithUser(5000)))
        {
            string screen = run.Start(BuyFirstPackage + "click " + Confirm + "/Wallet; click " + Confirm + "/Sure; wait 1; click " + Ticket + "/Share; wait 1; show");
            Assert.Contains("Canvas/ShareCoupond(Clone)/Money \"2\"", screen);
            Assert.DoesNotContain(Ticket, screen);
            Assert.Matches("POST ShareController/shareOrder orderId=\\d+", run.ServerLog);
        }
    }

    /// <summary>
    /// Packet 10 is worth 5000 and shows as -50元 against the 30元 package. The payable reads 0元
    /// rather than -20元, and confirming leads straight to the ticket page with
    /// userLeftAmount=False.
    /// </summary>
    [Fact]
    public void CouponsCoveringTheFeeShowZeroAndNeedNoOnlinePay()
    {
        JsonData data = WithUser(0, 10);
        data["redMoney"].Add(AppRun.Row("{\"id\":10,\"money\":5000,\"fishFarmId\":1,\"type\":2,\"startGetTime\":1767225600000,\"endGetTime\":1924905600000,\"startUseTime\":1767225600000,\"endUseTime\":1924905600000,\"count\":10,\"getCount\":1}"));
        using (var run = new AppRun(data))
        {
            string[] screens = AppRun.Screens(run.Start(BuyFirstPackage + "click " + Confirm + "/MerchantsRedEnvelope; click " + Confirm
                + "/RedEnvelopes/List/UseCoupondItem(Clone); show; click " + Confirm + "/Sure; wait 1; show"));
            Assert.Contains(Confirm + "/MerchantsRedEnvelope/Value \"-50元\"", screens[0]);
            Assert.Contains(Confirm + "/AmountPayable \"0元\"", screens[0]);
            Assert.Contains(Ticket + "/QrCode [rawimage]", screens[1]);
            Assert.Contains("fishFarmRedMoneyId=10 userLeftAmount=False", run.ServerLog);
        }
    }

    /// <summary>
    /// Packet 5 is already held, so the first coupon gets the already-received tip, while the
    /// second gets the sold-out tip; a search with no match shows its tip and lists no items.
    /// </summary>
    [Fact]
    public void MistakesTheVenuePagesCheckGetTheirTips()
    {
        using (var run = new AppRun(WithUser(0, 5)))
        {
            const string Search = "Canvas/SearchFishpondPage(Clone)";
            const string Coupons = "Canvas/CoupondPage(Clone)/List/CoupondItem(Clone)";
            string[] screens = AppRun.Screens(run.Start(SignedInVenue + "click " + Venue + "/RedPaper; wait 1; click " + Coupons + "[0]; wait 0.5; show; click "
                + Coupons + "[1]; wait 0.5; show; click Canvas/CoupondPage(Clone)/Back; click " + Venue + "/Back; click Canvas/HomePage/ShouyePage/Search; wait 1.5; type "
                + Search + "/Input 没有这个钓场; wait 1; show"));
            Assert.Contains(Say("已领取"), screens[0]);
            Assert.Contains(Say("红包抢光了"), screens[1]);
            Assert.Contains(Say("无符合搜索结果"), screens[2]);
            Assert.DoesNotContain("SearchFishpondItem", screens[2]);
        }
    }
}
