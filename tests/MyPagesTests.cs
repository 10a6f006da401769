/*
 * Each test builds its own data set from WithUser, three coupon-packet rows and orders made by
 * Order, then starts one AppRun on it. The app is driven once through the signed-in prefix plus a
 * test-specific script, and the printed output is split into screens, one per `show`. Assertions
 * check the object paths and texts on those screens and the requests the server wrote to its log.
 * Order derives the order number, order time and pay time from the id, so a test that passes ids
 * and statuses fixes both which rows appear and the list order it expects.
 */
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Xunit;

// Group G: the "my" pages (orders, favourites, publications, coupons).
public class MyPagesTests
{
    /// <summary>
    /// Prefix of the "my" tab's content; every test reaches its sub-page by clicking a child of it
    /// after the signed-in prefix.
    /// </summary>
    const string Me = "Canvas/HomePage/Login/Content/";
    const string Orders = "Canvas/MyOrderFormPage(Clone)/";
    /// <summary>
    /// A row of the shop list on the orders page; tests append "[n]" to pick the nth such row or
    /// "/Child" to reach a part of it.
    /// </summary>
    const string Shop = Orders + "List/Content/ShopOrder_Item(Clone)";
    const string Detail = "Canvas/OrderFormDetailsPage(Clone)/";
    /// <summary>
    /// Confirm button of the dialog that refund, delete, cancel and activity cancel all go through.
    /// </summary>
    const string Yes = "Canvas/Panel_dialog(Clone)/Yes";

    // The sign-in stand-in's user (id 1) holding platform packets 1 and 2 (2 used up) and venue 1's
    // packet 5 (so no new-user packets are offered), with the given orders.
    static JsonData Data(params JsonData[] orders)
    {
        // The user holds 5000 cents, so the balance never limits what these tests do.
        JsonData data = AppRun.WithUser(5000);
        // Each row joins user 1 to one packet id: rows 1, 2 and 3 point to packets 1, 2 and 5.
        data["userRedMoney"].Add(AppRun.Row("{\"id\":1,\"userId\":1,\"redMoneyId\":1,\"used\":false}"));
        data["userRedMoney"].Add(AppRun.Row("{\"id\":2,\"userId\":1,\"redMoneyId\":2,\"used\":true}"));
        data["userRedMoney"].Add(AppRun.Row("{\"id\":3,\"userId\":1,\"redMoneyId\":5,\"used\":false}"));
        // Orders are appended in the order given.
        foreach (JsonData o in orders) data["orders"].Add(o);
        return data;
    }

    // The user's order number id (a higher id is newer, so listed first): type 2 sign-up to activity 1,
    // 3 ticket, 4 group buy; status 0 unpaid, 1 paid, 2 refunded, 4 invalid, 5 checked in, 6 reviewed.
    static JsonData Order(int id, int type, int status, int venue)
    {
        // A bare JsonData becomes an object when its first key is set.
        JsonData o = new JsonData();
        o["id"] = id;
        // The ticket code below is "TK" followed by this same number, so both stay tied to the id.
        o["orderId"] = OrderId(id);
        o["userId"] = 1;
        o["type"] = type;
        o["status"] = status;
        o["fishFarmId"] = venue;
        // Only type 2 points at activity 1 and only type 4 at group buy 2; every other type gets 0
        // for both.
        o["matchId"] = type == 2 ? 1 : 0;
        o["groupBuyId"] = type == 4 ? 2 : 0;
        // 3000 cents; the screens are expected to show it as "30", "30元" or "￥30".
        o["fee"] = 3000L;
        o["trueFee"] = 3000L;
        o["ticketNum"] = 1;
        // Only statuses 5 and up (checked in, reviewed) mark the ticket used: status 1 gives
        // useStatus 0 and ticketStatus 1, status 5 gives 1 and 0.
        o["useStatus"] = status >= 5 ? 1 : 0;
        o["ticketStatus"] = status >= 5 ? 0 : 1;
        o["ticketActivationCode"] = "TK" + OrderId(id);
        // Each id adds one hour, so order 3 is two hours newer than order 1; this spacing is what
        // orders the lists.
        o["orderTime"] = 1767312000000L + id * 3600000L;
        // Paid orders were paid one minute after ordering; unpaid ones carry 0.
        o["payTime"] = status == 0 ? 0L : 1767312000000L + id * 3600000L + 60000L;
        o["payMethod"] = "wxPay";
        // Every order shares the same start and end times, which fall on one day, so ticket
        // screens expect a one-day range such as "X-X".
        o["startTime"] = 1907755200000L;
        o["endTime"] = 1907784000000L;
        return o;
    }

    static string OrderId(int id)
    {
        // A fixed prefix plus the id padded to four digits: id 1 ends in 0001 and id 12 in 0012;
        // ids above 9999 make the number longer.
        return "20260101000000" + id.ToString("D4");
    }

    static string Start(AppRun run, string commands)
    {
        // Every script first signs in, so all taps below start from the "my" tab of a signed-in
        // user.
        return run.Start(AppRun.SignedIn + commands);
    }

    // The lines a screen shows for one object and what lies under it.
    static string Block(string screen, string path)
    {
        // Keeps lines whose trimmed text starts with the path followed by a space (the object
        // itself) or a slash (its children); the space or slash check stops "[1]" from also
        // matching "[10]".
        return string.Join("\n", screen.Split('\n').Where(l => l.TrimStart().StartsWith(path + " ") || l.TrimStart().StartsWith(path + "/")));
    }

    [Fact]
    public void G1_MyOrdersListTicketsAndGroupBuysThenActivitiesByTab()
    {
        // Newest first, so shop row [0] is group buy order 2 at venue 2 and [1] ticket order 1 at
        // venue 1; sign-up order 3 must appear only under the activity tab.
        using (var run = new AppRun(Data(Order(1, 3, 1, 1), Order(2, 4, 1, 2), Order(3, 2, 1, 1))))
        {
            // screens[0] is the shop tab as first opened, screens[1] the activity tab after
            // switching.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "MyOrder; wait 1; show; click " + Orders + "Tabs/Activity; wait 1; show"));
            Assert.Contains(Shop + "[0]/Name \"锦江斤塘\"", screens[0]);
            Assert.Contains(Shop + "[1]/Name \"青城山黑坑钓场\"", screens[0]);
            Assert.DoesNotContain("ActivityOrder_Item", screens[0]);
            Assert.Contains(Orders + "Tabs/Activity \"活动订单\" [toggle on]", screens[1]);
            Assert.Contains(Orders + "List/Content/ActivityOrder_Item(Clone)/Name \"青城山黑坑钓场\"", screens[1]);
            // 3000 cents shown as "30".
            Assert.Contains(Orders + "List/Content/ActivityOrder_Item(Clone)/TrueFee \"30\"", screens[1]);
            Assert.DoesNotContain("ShopOrder_Item", screens[1]);
            // Each tab is loaded from its own endpoint, so both requests must be logged.
            Assert.Contains("POST OrderController/getUserFishFarmOrder userId=1", run.ServerLog);
            Assert.Contains("POST OrderController/getUserMatchSignUpOrder userId=1", run.ServerLog);
        }
    }

    [Fact]
    public void G2_RefundAsksToConfirmWithTheFeeRateThenRefunds()
    {
        using (var run = new AppRun(Data(Order(1, 3, 1, 1))))
        {
            // The first show comes right after tapping Refund, while the dialog is up; the second
            // comes after confirming and the server's answer.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "MyOrder; wait 1; click " + Shop + "/Refund; wait 0.3; show; click " + Yes + "; wait 1.5; show"));
            Assert.Contains("Canvas/Panel_dialog(Clone)/Title \"退票系统将收取5%手续费\"", screens[0]);
            Assert.Contains("POST OrderController/refoundTicket orderId=" + OrderId(1), run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"退票成功,请到个人账户查看\"", screens[1]);
            // After the refund the same row stays listed with the refunded state and loses its
            // Refund button.
            Assert.Contains(Shop + "/State \"已退款\"", screens[1]);
            Assert.DoesNotContain(Shop + "/Refund", screens[1]);
        }
    }

    [Fact]
    public async Task G3_OrderDetailShowsTheQrTicketUntilTheVenueChecksItIn()
    {
        using (var run = new AppRun(Data(Order(1, 3, 1, 1))))
        {
            // The venue's scanner checks the ticket in once the app polls for it.
            Task scan = Task.Run(() =>
            {
                // Polls the log every 50 ms for up to 1200 rounds (60 s) until the app's first
                // check-status request, so the check-in lands while the ticket is on screen; on
                // timeout it posts anyway.
                for (int i = 0; i < 1200 && !run.ServerLog.Contains("getTicketCheckStatus"); i++) Thread.Sleep(50);
                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // Posts the check-in straight to the server as a form body, bypassing the app.
                    web.UploadString("http://127.0.0.1:" + run.Port + "/appServer/controller/OrderController/checkMatchTicket", "orderId=" + OrderId(1));
                }
            });
            // Three screens: the detail page, the ticket opened on it, and the same page two
            // seconds later after the check-in.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "MyOrder; wait 1; click " + Shop + "; wait 1; show; click " + Detail + "Ticket; wait 0.3; show; wait 2; show"));
            // Awaited after the app exits so any failure of the scanner post fails the test.
            await scan;
            Assert.Contains(Detail + "Name \"青城山黑坑钓场\"", screens[0]);
            Assert.Contains(Detail + "State \"未完成\"", screens[0]);
            Assert.Contains(Detail + "AmountD/Paid \"30元\"", screens[0]);
            Assert.Contains(Detail + "OrderNo \"" + OrderId(1) + "\"", screens[0]);
            Assert.Contains(Detail + "ETicket/Date \"2030.06.15-2030.06.15\"", screens[1]);
            Assert.Contains(Detail + "ETicket/QR [rawimage]", screens[1]);
            Assert.Contains("POST OrderController/getTicketCheckStatus orderId=" + OrderId(1), run.ServerLog);
            // Once checked in, the ticket panel must be closed and replaced by the tip.
            Assert.DoesNotContain(Detail + "ETicket", screens[2]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"已检票\"", screens[2]);
        }
    }

    [Fact]
    public void G3_DetailOfACompletedOrderDeletesItAndAnAwaitingOneOpensTheReview()
    {
        // Shop row [0] is order 2 (reviewed, venue 5) and the awaiting-review list holds only
        // order 1 (checked in, venue 3).
        using (var run = new AppRun(Data(Order(1, 3, 5, 3), Order(2, 3, 6, 5))))
        {
            // Deletes order 2 from its detail page, backs out twice to the "my" tab, then opens
            // order 1 from the awaiting-review list and taps Review there.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "MyOrder; wait 1; click " + Shop + "[0]; wait 1; show; "
                + "click " + Detail + "Delete; wait 0.3; click " + Yes + "; wait 1; click " + Detail + "Back; click " + Orders + "Back; wait 0.5; "
                + "click " + Me + "ToEvaluate; wait 1; click Canvas/StayEvaluationOrderFormPage(Clone)/List/Content/StayEvaluationOrder_Item_yupiao(Clone); wait 1; show; "
                + "click " + Detail + "Review; wait 0.5; show"));
            Assert.Contains(Detail + "Name \"府河江河钓段\"", screens[0]);
            Assert.Contains(Detail + "State \"已完成\"", screens[0]);
            Assert.Contains(Detail + "Delete \"删除订单\" [button]", screens[0]);
            // A reviewed order offers only Delete, no Review.
            Assert.DoesNotContain(Detail + "Review", screens[0]);
            // The delete request carries order 2's number, which shows row [0] was the newest
            // order.
            Assert.Contains("POST OrderController/deleteOrCancleOrder orderId=" + OrderId(2), run.ServerLog);
            Assert.Contains(Detail + "Name \"龙泉农家乐鱼庄\"", screens[1]);
            Assert.Contains(Detail + "Review \"评价\" [button]", screens[1]);
            Assert.Contains("Canvas/SendCommentPage(Clone)/Piao/Name \"龙泉农家乐鱼庄\"", screens[2]);
            Assert.Contains("Canvas/SendCommentPage(Clone)/Input [input \"\"]", screens[2]);
        }
    }

    [Fact]
    public void G4_QrTicketFromAnOrderRow()
    {
        using (var run = new AppRun(Data(Order(1, 3, 1, 1))))
        {
            string screen = Start(run, "click " + Me + "MyOrder; wait 1; click " + Shop + "/Ticket; wait 0.5; show");
            Assert.Contains("Canvas/ElectronicTicket(Clone)/Time \"2030.06.15-2030.06.15\"", screen);
            Assert.Contains("Canvas/ElectronicTicket(Clone)/QrCode [rawimage]", screen);
        }
    }

    [Fact]
    public void G5_AllOrdersListsEveryOrderWithCheckedInAndReviewedOnesGrey()
    {
        // The all-orders list is expected to use two row kinds indexed separately: normal [0] is
        // group buy order 4, grey [0] reviewed order 3, grey [1] checked-in order 2, normal [1]
        // unpaid order 1.
        using (var run = new AppRun(Data(Order(1, 3, 0, 1), Order(2, 3, 5, 3), Order(3, 3, 6, 5), Order(4, 4, 1, 2))))
        {
            string screen = Start(run, "click " + Me + "MyOrder; wait 1; click " + Orders + "AllOrder; wait 1; show");
            const string List = "Canvas/MyAllOrder(Clone)/List/Content/";
            // Opening all orders must replace the orders page, not stack on it.
            Assert.DoesNotContain("MyOrderFormPage", screen);
            Assert.Contains(List + "MyAllOrder_Item(Clone)[0]/State \"支付成功\"", screen);
            Assert.Contains(List + "MyAllOrder_Item(Clone)[0]/GroupBuy [image]", screen);
            Assert.Contains(List + "MyAllOrder_Item_grey(Clone)[0]/State \"订单已经评价\"", screen);
            Assert.Contains(List + "MyAllOrder_Item_grey(Clone)[1]/State \"已经检票\"", screen);
            Assert.Contains(List + "MyAllOrder_Item(Clone)[1]/State \"未支付\"", screen);
            // The fare line carries rich-text size tags around the ticket count.
            Assert.Contains(List + "MyAllOrder_Item(Clone)[1]/Piao/Fare \"￥30元/<size=70>1张</size>\"", screen);
            Assert.Contains("POST OrderController/getUserAllOrder userId=1", run.ServerLog);
        }
    }

    [Fact]
    public void G6_UnpaidOrdersPayStaysUnpaidAndCancelRemovesTheOrder()
    {
        // Order 3, of a type the app has no row for, is listed first.
        using (var run = new AppRun(Data(Order(1, 3, 0, 4), Order(2, 2, 0, 1), Order(3, 5, 0, 1))))
        {
            // Unpaid orders are split into ticket rows (yupiao) and activity rows (huodong); only
            // one of each exists here.
            const string List = "Canvas/MyDidNotPayOrderFormPage(Clone)/List/Content/";
            // Pays the ticket order and confirms the payment sheet, then cancels the same order
            // through the dialog.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "NotPaid; wait 1; show; click " + List + "StayEvaluationOrder_Item_yupiao(Clone)/Pay; wait 1.5; "
                + "click Canvas/AndroidManager/Sure; wait 2; show; click " + List + "StayEvaluationOrder_Item_yupiao(Clone)/Cancel; wait 0.3; click " + Yes + "; wait 1.5; show"));
            Assert.Contains(List + "StayEvaluationOrder_Item_yupiao(Clone)/Name \"三岔湖库钓点\"", screens[0]);
            Assert.Contains(List + "StayEvaluationOrder_Item_yupiao(Clone)/TrueFee \"￥30\"", screens[0]);
            Assert.Contains(List + "StayEvaluationOrder_Item_huodong(Clone)/Name \"青城山黑坑钓场\"", screens[0]);
            // The pay attempt starts from a pre-pay request for order 1.
            Assert.Contains("POST OrderController/prePayOrder orderId=" + OrderId(1), run.ServerLog);
            // The test expects the payment to fail and the order to stay listed afterwards.
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"支付失败\"", screens[1]);
            Assert.Contains(List + "StayEvaluationOrder_Item_yupiao(Clone)/Name", screens[1]);
            Assert.Contains("POST OrderController/deleteOrCancleOrder orderId=" + OrderId(1), run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"操作成功!\"", screens[2]);
            // Cancelling removes only the ticket row; the activity row stays.
            Assert.DoesNotContain("StayEvaluationOrder_Item_yupiao", screens[2]);
            Assert.Contains(List + "StayEvaluationOrder_Item_huodong(Clone)/Name", screens[2]);
        }
    }

    [Fact]
    public void G7_AReviewOfAnOrderAwaitingOneTakesItOffTheList()
    {
        // Order 1 is checked in and awaits review; order 2 is only paid, so it must not be listed.
        using (var run = new AppRun(Data(Order(1, 3, 5, 3), Order(2, 3, 1, 1))))
        {
            const string Page = "Canvas/StayEvaluationOrderFormPage(Clone)/";
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "ToEvaluate; wait 1; show; click " + Page + "List/Content/StayEvaluationOrder_Item_yupiao(Clone)/Review; wait 0.5; "
                + "type Canvas/SendCommentPage(Clone)/Input 鱼很多，下次再来; click Canvas/SendCommentPage(Clone)/Send; wait 1.5; show"));
            Assert.Contains(Page + "List/Content/StayEvaluationOrder_Item_yupiao(Clone)/Name \"龙泉农家乐鱼庄\"", screens[0]);
            Assert.DoesNotContain("青城山黑坑钓场", screens[0]);
            // insertId equals order 1's venue id 3, and the comment text is sent exactly as typed.
            Assert.Contains("POST CommentController/sendComment insertId=3 type=1 orderId=" + OrderId(1) + " comment=鱼很多，下次再来", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"发表成功\"", screens[1]);
            Assert.DoesNotContain("SendCommentPage", screens[1]);
            // With its only order reviewed, the list becomes empty.
            Assert.Contains(Page + "NoData \"暂无数据\"", screens[1]);
        }
    }

    [Fact]
    public void G8_FavouritesByTabVenuesActivitiesPosts()
    {
        JsonData data = Data();
        // Type 1 rows are venues, as the unsave below posts type=1 for venue 2.
        data["follows"].Add(JsonMapper.ToObject("{\"id\":1,\"userId\":1,\"type\":1,\"searchId\":2}"));
        data["follows"].Add(JsonMapper.ToObject("{\"id\":2,\"userId\":1,\"type\":3,\"searchId\":1}"));
        data["follows"].Add(JsonMapper.ToObject("{\"id\":3,\"userId\":1,\"type\":2,\"searchId\":3}"));
        using (var run = new AppRun(data))
        {
            const string Page = "Canvas/MyCollectionPage(Clone)/";
            // Four screens: venues tab, activity tab, post tab, then the venues tab after deleting
            // its one row.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "Collection; wait 1; show; click " + Page + "Tabs/Activity; wait 1; show; click " + Page + "Tabs/Tiezi; wait 1; show; "
                + "click " + Page + "Tabs/FishFarms; wait 1; click " + Page + "List/Content/Fishpond_Item(Clone)/Delete; wait 1; show"));
            Assert.Contains(Page + "List/Content/Fishpond_Item(Clone)/Name \"锦江斤塘\"", screens[0]);
            Assert.Contains(Page + "List/Content/Activity_Item(Clone)/Title \"活动主题:周末鲫鱼友谊赛\"", screens[1]);
            Assert.DoesNotContain("Fishpond_Item", screens[1]);
            Assert.Contains(Page + "List/Content/TieZi_Item(Clone)/Title \"推荐几个成都钓点\"", screens[2]);
            Assert.Contains("POST FollowController/getMyFollowMatchOutLineListPagingPro page=0 userId=1", run.ServerLog);
            // Unsaving is the follow request with operateType=0.
            Assert.Contains("POST FollowController/follow searchId=2 type=1 operateType=0", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"取消收藏成功\"", screens[3]);
            Assert.DoesNotContain("Fishpond_Item", screens[3]);
        }
    }

    [Fact]
    public void G8_FavouritesKeepTheirRowsOnAQuickSecondRefreshAndAVenueUnsavedFromItsPage()
    {
        JsonData data = Data();
        // Activity 1 moves to venue 2 so the venue opened from it is one already saved.
        data["matches"][0]["fishFarmId"] = 2;
        data["follows"].Add(JsonMapper.ToObject("{\"id\":1,\"userId\":1,\"type\":1,\"searchId\":2}"));
        data["follows"].Add(JsonMapper.ToObject("{\"id\":2,\"userId\":1,\"type\":1,\"searchId\":3}"));
        data["follows"].Add(JsonMapper.ToObject("{\"id\":3,\"userId\":1,\"type\":3,\"searchId\":1}"));
        using (var run = new AppRun(data))
        {
            // Two pulls before the first answer; then activity 1 (at venue 2) opened, and venue 2 unsaved from its page.
            const string Page = "Canvas/MyCollectionPage(Clone)/";
            // The two quick drags must leave each saved venue listed once; the venue page is the
            // second OpenMapGameObject, opened over the activity page.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "Collection; wait 1; drag " + Page + "List -300; drag " + Page + "List -300; wait 1; show; "
                + "click " + Page + "Tabs/Activity; wait 2.5; click " + Page + "List/Content/Activity_Item(Clone); wait 1.5; click Canvas/OpenMapGameObject/Venue; wait 1.5; "
                + "click Canvas/OpenMapGameObject[1]/Collection; wait 1; show"));
            // Venue 3 is expected before venue 2.
            Assert.Contains(Page + "List/Content/Fishpond_Item(Clone)[0]/Name \"龙泉农家乐鱼庄\"", screens[0]);
            Assert.Contains(Page + "List/Content/Fishpond_Item(Clone)[1]/Name \"锦江斤塘\"", screens[0]);
            Assert.Contains("POST FollowController/follow searchId=2 type=1 operateType=0", run.ServerLog);
            Assert.Contains("/Body \"取消收藏成功\"", screens[1]);
            // After unsaving, the venue page's saved marker is gone while the collection list
            // underneath still shows the activity.
            Assert.DoesNotContain("Collection/Collected", screens[1]);
            Assert.Contains(Page + "List/Content/Activity_Item(Clone)/Title \"活动主题:周末鲫鱼友谊赛\"", screens[1]);
        }
    }

    [Fact]
    public void G9_MyPublishedActivityIsCancelledAndMyPostDeleted()
    {
        JsonData data = Data();
        // Makes the second activity the user's own publication.
        data["matches"][1]["userId"] = 1;
        using (var run = new AppRun(data))
        {
            const string Page = "Canvas/MyPublishPage(Clone)/";
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "Publish; wait 1; show; click " + Page + "List/Content/Activity_Item(Clone)/Cancel; wait 0.3; click " + Yes + "; wait 1; show; "
                + "click " + Page + "Tabs/Tiezi; wait 1; show; click " + Page + "List/Content/TieZi_Item(Clone)/Remove; wait 1.5; show"));
            // Before cancelling, the row shows a sign-up countdown; after, the test expects the
            // match-time label.
            Assert.Contains(Page + "List/Content/Activity_Item(Clone)/Time \"报名结束倒计时:", screens[0]);
            // The cancel request names the activity by its order number.
            Assert.Contains("POST MatchController/cancelMatch msg=202601010800000002", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"成功!!\"", screens[1]);
            Assert.Contains(Page + "List/Content/Activity_Item(Clone)/Time \"比赛时间:", screens[1]);
            Assert.Contains(Page + "List/Content/TieZi_Item(Clone)/Title \"今天爆护了\"", screens[2]);
            Assert.Contains("POST PostController/deleteMyPublishPost id=1", run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"删除成功\"", screens[3]);
            // After the post is deleted both tabs' lists end empty, so the page shows its no-data
            // label.
            Assert.Contains(Page + "NoData \"暂无数据\"", screens[3]);
        }
    }

    [Fact]
    public void G9_MyPublishedActivitiesTakeTheNextPageByDragThenSayItIsTheEnd()
    {
        // Six activities of the user's, five to a page.
        JsonData data = Data();
        // Copies the second activity six times as ids 4 to 9; the copies keep its user, so they
        // are set to user 1 here.
        for (int i = 4; i <= 9; i++)
        {
            // A JSON round trip makes each copy a separate object rather than one row added six
            // times.
            JsonData m = AppRun.Row(data["matches"][1].ToJson());
            m["id"] = i;
            // Two-digit padding: id 4 gives a number ending in 04.
            m["orderId"] = "2026010108000000" + i.ToString("D2");
            m["userId"] = 1;
            data["matches"].Add(m);
        }
        using (var run = new AppRun(data))
        {
            const string Page = "Canvas/MyPublishPage(Clone)/";
            // The first drag to the bottom loads page 2, making row [5] (the sixth) appear; the
            // second drag finds nothing more and must show the end tip.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "Publish; wait 1; drag " + Page + "List 3000; wait 1.5; show; drag " + Page + "List 3000; wait 1; show"));
            Assert.Contains("POST MatchController/getSelfPublishMatchByPage msg=2", run.ServerLog);
            Assert.Contains(Page + "List/Content/Activity_Item(Clone)[5]/Title", screens[0]);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"已经到底了\"", screens[1]);
        }
    }

    [Fact]
    public void G10_CouponsByTabAndUsingAVenueCouponOpensItsVenue()
    {
        // No orders: this test needs only the three packet rows that Data always adds.
        using (var run = new AppRun(Data()))
        {
            const string Page = "Canvas/MyCouponPage(Clone)/";
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "PlatformRedPack; wait 1; show; click " + Page + "Tabs/PastDue; wait 1; show; click " + Page + "Back; wait 0.5; "
                + "click " + Me + "MerchantRedPack; wait 1; show; click " + Page + "List/Content/MyCouponParent_Item(Clone)/Content/MyCoupon_Item(Clone)/Use; wait 1.5; show"));
            Assert.Contains(Page + "Title \"平台红包\"", screens[0]);
            Assert.Contains(Page + "List/Content/MyPlatformCouponItem(Clone)/Amount \"<size=65>￥ </size>5<size=46> 红包</size>\"", screens[0]);
            Assert.Contains(Page + "List/Content/MyPlatformCouponItem(Clone)/Amount \"<size=65>￥ </size>3<size=46> 红包</size>\"", screens[1]);
            // The past-due tab reloads from page 0 with pastDue=1.
            Assert.Contains("POST DiscountController/getRedPackSystemUserListPagingPro page=0 pastDue=1", run.ServerLog);
            Assert.Contains(Page + "Title \"商家红包\"", screens[2]);
            Assert.Contains(Page + "List/Content/MyCouponParent_Item(Clone)/Name \"青城山黑坑钓场\" [button]", screens[2]);
            // Use on a venue coupon loads venue 1's detail and replaces the coupon page with that
            // venue.
            Assert.Contains("POST FishFarmUserController/getFishFarmDetail fishFarmId=1", run.ServerLog);
            Assert.DoesNotContain("MyCouponPage", screens[3]);
            Assert.Contains("Canvas/OpenMapGameObject/Name \"青城山黑坑钓场\"", screens[3]);
        }
    }

    [Fact]
    public void OrderStateChoosesTheShopRowsStateAndButtons()
    {
        // Newest first: [0] group buy paid, [1] reviewed, [2] checked in, [3] invalid, [4] refunded, [5] paid ticket, [6] unpaid.
        using (var run = new AppRun(Data(Order(1, 3, 0, 1), Order(2, 3, 1, 1), Order(3, 3, 2, 1), Order(4, 3, 4, 1), Order(5, 3, 5, 1), Order(6, 3, 6, 1), Order(7, 4, 1, 2))))
        {
            string screen = Start(run, "click " + Me + "MyOrder; wait 1; show");
            // Expected state per row index; rows 0 and 5 share the same text although one is a
            // group buy and one a ticket.
            string[] states = { "未使用", "已评价", "已检票", "订单已过期", "已退款", "未使用", "未支付" };
            for (int i = 0; i < states.Length; i++)
            {
                // Block confines each check to one row so a button from another row cannot satisfy
                // it.
                string row = Block(screen, Shop + "[" + i + "]");
                Assert.Contains("/State \"" + states[i] + "\"", row);
                // Only the paid ticket row offers a refund; a paid group buy does not.
                Assert.Equal(i == 5, row.Contains("/Refund \"退款\" [button]"));
                // The ticket button appears only on the two paid rows, [0] and [5].
                Assert.Equal(i == 0 || i == 5, row.Contains("/Ticket \"电子票\" [button]"));
            }
        }
    }

    [Fact]
    public void ACheckedInActivityTicketIsUsedAndItsRefundRefused()
    {
        // A sign-up order already checked in (status 5).
        using (var run = new AppRun(Data(Order(1, 2, 5, 1))))
        {
            const string Row = Orders + "List/Content/ActivityOrder_Item(Clone)/";
            // Opens the ticket, then still tries a refund through the dialog.
            string[] screens = AppRun.Screens(Start(run, "click " + Me + "MyOrder; wait 1; click " + Orders + "Tabs/Activity; wait 1; click " + Row + "Ticket; wait 0.3; show; "
                + "click " + Row + "Refund; wait 0.3; click " + Yes + "; wait 1.5; show"));
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"电子票已使用\"", screens[0]);
            Assert.DoesNotContain("ElectronicTicket", screens[0]);
            // The app sends the refund request anyway and relies on the server to refuse it.
            Assert.Contains("POST OrderController/refoundTicket orderId=" + OrderId(1), run.ServerLog);
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"票已经被使用或者已经失效\"", screens[1]);
            Assert.Contains(Row + "State \"已使用\"", screens[1]);
        }
    }

    [Fact]
    public void AnEmptyReviewGetsTheTipAndIsNotSent()
    {
        using (var run = new AppRun(Data(Order(1, 3, 5, 3))))
        {
            // Taps Send without typing anything in the input.
            string screen = Start(run, "click " + Me + "ToEvaluate; wait 1; click Canvas/StayEvaluationOrderFormPage(Clone)/List/Content/StayEvaluationOrder_Item_yupiao(Clone)/Review; wait 0.5; "
                + "click Canvas/SendCommentPage(Clone)/Send; wait 0.5; show");
            Assert.Contains("Canvas/TipsPage(Clone)/Body \"填写信息不完整!\"", screen);
            Assert.Contains("Canvas/SendCommentPage(Clone)/Send \"发表\" [button]", screen);
            // Nothing may reach the server when the review is empty.
            Assert.DoesNotContain("sendComment", run.ServerLog);
        }
    }
}
