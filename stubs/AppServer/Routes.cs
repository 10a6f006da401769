// Stand-in for the app's server: the route table. Each controller method the app posts to maps to a
// small handler that reads the caller's fields and answers from the tables in the shape its caller parses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using static AppServer.Program;

namespace AppServer
{
    public static class Routes
    {
        public static Dictionary<string, Func<Req, object>> Table = new Dictionary<string, Func<Req, object>>();

        // The Vo classes of src/, as "field:type" specs for Program.Shape.
        const string Province = "id:i,provinceid:i,province:s";
        const string City = "id:i,cityid:s,city:s,provinceid:s";
        const string FarmBase = "id:i,createTime:l,name:s,contactName:s,contactPhone:s,posterImgPath:s,putFishType:s,nextPutFishTime:l,cityId:s,fishFarmType:i,lat:d,lon:d,addr:s,wechatContactInfo:s,anglingTime:s";
        const string FarmItem = "id:i,name:s,fishFarmType:i,posterImgPath:s,lastPutFishTime:l,putFishType:s,distance:i,lowPrice:s,addr:s,commentCount:i,fishFarmIntro:s,hasGroupBuy:b,hasRedMoney:b,anglingTime:s";
        const string FarmOutline = "id:i,name:s,posterImgPath:s,fishFarmType:i,putFishType:s,lat:d,lon:d,addr:s,lowPrice:s,status:i,intro:s,distance:i,commentCount:i";
        const string FarmPic = "id:i,fishFarmId:i,picPath:s,picIndex:i";
        const string Price = "id:i,fishFarmId:i,price:l,describeInfo:s,createTime:l,uplongTime:l";
        const string GroupBuy = "id:i,fishFarmId:i,priceId:i,startTime:l,endTime:l,everyCut:i,minPrice:i,minGroupBuyNum:i,orderCount:i";
        const string Comment = "id:i,fishFarmId:i,postId:i,type:i,userId:i,comment:s,createTime:l,nickname:s,headPath:s";
        const string RedMoney = "id:i,money:l,startUseTime:l,endUseTime:l,type:i,startGetTime:l,endGetTime:l,count:i,usedCount:i,getCount:i,canGetFlag:i,createTime:l,fishFarmId:i";
        const string SystemPack = "money:l,startUseTime:l,endUseTime:l,redMoneyType:i,pastDue:b";
        const string MerchantPack = "fishFarmId:i,fishFarmName:s,money:l,startUseTime:l,endUseTime:l,pastDue:b";
        const string Match = "id:i,orderId:s,posterImgPath:s,signUpStartTime:l,signUpEndTime:l,matchStartTime:l,matchEndTime:l,specificTime:s,fishFarmId:i,fishFarmAddr:s,fishFarmName:s,fee:l,fishFarmFee:i,refereeNeed:b,ontactInformation:s,title:s,minPeopleCount:i,maxPeopleCount:i,fishType:s,matchPrize:s,sponsor:s,matchDescription:s,createTime:l,status:i,payType:b,currentSignUpNum:i,userId:i,checkStatus:b,fishPerJinPrice:l,fishJinSum:i";
        const string MatchOutLine = "id:i,orderId:s,posterImgPath:s,title:s,status:i,currentSignUpNum:i";
        const string Post = "id:i,title:s,type:i,creatorType:i,creatorNickname:s,creatorHeadIconPath:s,shareCount:i,commentCount:i,followCount:i,picpathList:x,createTime:l,praiseNum:i,praise:b,follow:b,orderId:s,glanceCount:i,fishPerJinPrice:l,fishJinSum:i";
        const string PostPic = "id:i,fishFarmId:i,picPath:s,picIndex:i,type:i,postId:i,listPicPath:s";
        const string Order = "type:i,fishFarmId:i,fishFarmName:s,fishFarmAddress:s,startTime:l,endTime:l,orderId:s,fee:l,ticketNum:i,trueFee:l,groupBuy:b,useStatus:i,ticketStatus:i,ticketActivationCode:s,status:i";
        const string OrderDetails = "type:i,fishFarmId:i,fishFarmName:s,fishFarmAddress:s,payStatus:i,des:s,orderId:s,fee:l,redEnvelopeFee:l,currentAccountFee:l,trueFee:l,payMethod:s,orderTime:l,payTime:l,ticketStatus:i,groupBuyNum:i,ticketActivationCode:s,refundFee:l,groupBuy:b,minGroupBuyNum:i,everyCut:l,minPrice:l,startTime:l,endTime:l,systemRedMoneyFee:l,fishFarmRedMoneyFee:l,selfAmountFee:l";
        const string UserBase = "headIconPath:s,money:l,nickname:s,uuid:i";
        const string Account = "id:i,uuid:i,openId:s,unionId:s,nickname:s,headIconPath:s,money:l,phoneNum:s";
        const string Withdrawal = "createTime:l,money:l";

        // Order status: 0 unpaid, 1 paid, 2 refunded, 4 invalid, 5 checked in, 6 reviewed.
        // Order type: 1 activity publication, 2 activity sign-up, 3 venue ticket, 4 group buy.
        static readonly int[] PaidStates = { 1, 5, 6 };
        static readonly Random Rnd = new Random();
        static readonly Dictionary<string, string> AuthCodes = new Dictionary<string, string>();
        static int uploads;

        static void On(string route, Func<Req, object> handler)
        {
            Table[route] = handler;
        }

        /// <summary>A route that needs a signed-in user; without one it answers notLogged
        /// ({"loginState":0} unless the caller reads another key).</summary>
        static void Auth(string route, Func<Req, object> handler, JsonData notLogged = null)
        {
            Table[route] = r => r.User == null ? (notLogged ?? O("loginState", 0)) : handler(r);
        }

        public static void Build()
        {
            // ------------------------------------------------------------ CommonController
            On("CommonController/getAllProvinces", r => Arr(Rows("provinces").Select(p => Shape(Province, p))));
            On("CommonController/getAllCityByProvinceId", r => Arr(Where("cities", "provinceid", r["provinceId"]).Select(c => Shape(City, c))));
            On("CommonController/getCityNameByCityId", r => S(Find("cities", "cityid", r["cityId"]), "city"));
            On("CommonController/getAuthCode", r =>
            {
                if (r["phoneNumber"].Length != 11)
                {
                    return O("resultType", 2);
                }
                AuthCodes[r["phoneNumber"]] = S(Db["settings"], "authCode");
                // No text message is sent here. The code comes from the settings table, is the
                // same for every number, and is only printed to the console, so a client must read
                // it from the server's output.
                Console.WriteLine("  SMS to " + r["phoneNumber"] + ": " + AuthCodes[r["phoneNumber"]]);
                return O("resultType", 1);
            });

            // ------------------------------------------------------------ UserAccountController
            On("UserAccountController/login", r =>
            {
                JsonData u = Find("users", "openId", r["openId"]);
                if (u == null)
                {
                    u = Insert("users", O("openId", r["openId"], "unionId", r["unionId"], "nickname", r["nickname"],
                        "headIconPath", r["headIconPath"], "money", 0L, "phoneNum", string.Empty, "createTime", Now()));
                    u["uuid"] = 100000 + (int)N(u, "id");
                }
                if (B(u, "disabled"))
                {
                    return O("loginState", 0);
                }
                u["loginType"] = r["loginType"];
                u["randNum"] = Rnd.Next(100000, 999999).ToString();
                Session = u;
                return O("loginState", 1, "loginType", r["loginType"], "randNum", S(u, "randNum"),
                    "fishFarnRedPackNum", Packs(u, false).Count(h => !PastDue(h)), "systemRedPackNum", Packs(u, true).Count(h => !PastDue(h)),
                    "loginResponseVo", Shape(Account, u));
            });
            Auth("UserAccountController/quiteLogin", r =>
            {
                r.User["randNum"] = string.Empty;
                Session = null;
                return O("loginState", 1);
            });
            Auth("UserAccountController/bindPhoneNum", r =>
            {
                string phone = r["phoneNumber"], code;
                int result = S(r.User, "phoneNum") != string.Empty ? 3
                    : Find("users", "phoneNum", phone) != null ? 5
                    : !AuthCodes.TryGetValue(phone, out code) || code != r["authcode"] ? 1 : 0;
                if (result == 0)
                {
                    r.User["phoneNum"] = phone;
                }
                return O("loginState", 1, "returnType", result);
            });
            On("UserAccountController/cancleOrderRate", r => N(Db["settings"], "serviceFeeRate"));
            Auth("UserAccountController/changeUserName", r =>
            {
                if (r["nickname"].Trim() == string.Empty)
                {
                    return O("loginState", 1, "operateResult", 2);
                }
                r.User["nickname"] = r["nickname"];
                return O("loginState", 1, "operateResult", 0);
            });
            Auth("UserAccountController/getUserAccountInfo", r => O("loginState", 1, "userAccount", Shape(UserBase, r.User),
                "fishFarnRedPackNum", Packs(r.User, false).Count(h => !PastDue(h)), "systemRedPackNum", Packs(r.User, true).Count(h => !PastDue(h))));
            Auth("UserAccountController/getWithdrawalRecord", r => O("loginState", 1, "withdrawalRecordList",
                Arr(Where("withdrawals", "userId", Uid(r)).OrderByDescending(w => N(w, "createTime")).Select(w => Shape(Withdrawal, w)))));
            Auth("UserAccountController/userWithdrawal", r =>
            {
                long money;
                long.TryParse(r["money"], out money);
                if (money <= 0 || money > N(r.User, "money"))
                {
                    return O("loginState", 1, "returnFlag", 2);
                }
                r.User["money"] = N(r.User, "money") - money;
                Insert("withdrawals", O("userId", Uid(r), "money", money, "createTime", Now()));
                return O("loginState", 1, "returnFlag", 0);
            });

            // ------------------------------------------------------------ FishFarmUserController
            On("FishFarmUserController/getFishFarmList", r =>
            {
                string cityId = r["cityId"] == string.Empty || r["cityId"] == "-1" ? S(Db["settings"], "defaultCityId") : r["cityId"];
                int last;
                JsonData list = Page(Where("venues", "cityId", cityId).Select(v => Shape(FarmItem, VenueFacts(v, r), v)), r.I("page"), 0, out last);
                return O("loginState", 1, "page", r.I("page"), "city", S(Find("cities", "cityid", cityId), "city"), "fishFarmList", list);
            });
            On("FishFarmUserController/searchFishFarm", r => Arr(Rows("venues").Where(v => S(v, "name").Contains(r["searchInfo"]))
                .Select(v => Shape(FarmItem, VenueFacts(v, r), v))));
            On("FishFarmUserController/getFishFarmDetail", r =>
            {
                JsonData v = Find("venues", "id", r["fishFarmId"]);
                JsonData gb = ActiveGroupBuy(v);
                List<JsonData> packs = Where("redMoney", "fishFarmId", N(v, "id")).Where(Gettable).ToList();
                JsonData farm = O("baseInfo", Shape(FarmBase, v),
                    "picPathList", Arr(Where("venuePictures", "fishFarmId", N(v, "id")).Select(p => Shape(FarmPic, p))),
                    "priceList", Arr(Where("prices", "fishFarmId", N(v, "id")).Select(p => Shape(Price, p))),
                    "groupBuy", gb == null ? Shape(GroupBuy, O("id", -1)) : Shape(GroupBuy, O("orderCount", GroupCount(gb)), gb),
                    "buyNotice", S(v, "buyNotice"), "groupBuyNotice", S(v, "groupBuyNotice"),
                    "commentCount", Where("comments", "type", 1, "fishFarmId", N(v, "id")).Count(),
                    "shareCount", (int)N(v, "shareCount"), "followCount", Where("follows", "type", 1, "searchId", N(v, "id")).Count(),
                    "fishFarmIntro", S(v, "intro"), "hasRedMoney", packs.Count > 0,
                    "hasReciveAllRedMoney", r.User != null && packs.All(p => Holding(r.User, p) != null));
                return O("loginState", 1, "flag", Followed(r, 1, N(v, "id")) ? 1 : 0, "fishFarm", farm);
            });
            Auth("FishFarmUserController/buyFishTicket", r =>
            {
                JsonData price = Find("prices", "id", r["fishFarmPriceId"], "fishFarmId", r["fishFarmId"]);
                if (price == null)
                {
                    return O("loginState", 1, "flag", 1, "errorMsg", "套餐不存在");
                }
                int num = Math.Max(1, r.I("ticketsNum"));
                int persons = Math.Max(1, (int)N(price, "describeInfo"));
                long today = (long)(DateTime.Today.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
                JsonData o = NewOrder(r, 3, N(price, "price") * num / persons, O("fishFarmId", N(price, "fishFarmId"), "priceId", N(price, "id"),
                    "ticketNum", num, "startTime", today, "endTime", today + 86399999L,
                    "des", N(price, "price") / 100.0 + "元/" + S(price, "describeInfo") + "人"));
                return O("loginState", 1, "flag", 0, "orderId", S(o, "orderId"));
            });
            Auth("FishFarmUserController/groupBuyFishTicket", r =>
            {
                JsonData gb = Find("groupBuys", "id", r["fishTicketGroupBuyId"], "fishFarmId", r["fishFarmId"]);
                if (gb == null || ActiveGroupBuy(Find("venues", "id", r["fishFarmId"])) != gb)
                {
                    return O("loginState", 1, "flag", 1, "errorMsg", "团购已结束");
                }
                int num = Math.Max(1, r.I("ticketsNum"));
                long unit = GroupUnitPrice(gb);
                JsonData o = NewOrder(r, 4, unit * num, O("fishFarmId", N(gb, "fishFarmId"), "groupBuyId", N(gb, "id"), "priceId", N(gb, "priceId"),
                    "ticketNum", num, "startTime", N(gb, "startTime"), "endTime", N(gb, "endTime"), "des", unit / 100.0 + "元/单"));
                return O("loginState", 1, "flag", 0, "orderId", S(o, "orderId"));
            });

            // ------------------------------------------------------------ CommentController
            On("CommentController/getCommentList", r =>
            {
                List<JsonData> all = Where("comments", "type", r["type"], r["type"] == "2" ? "postId" : "fishFarmId", r["searchId"])
                    .OrderByDescending(c => N(c, "createTime")).ToList();
                int last;
                JsonData list = Page(all.Select(c => Shape(Comment, UserFacts(N(c, "userId"), "nickname", "headPath"), c)), r.I("page"), 0, out last);
                return O("loginState", 1, "page", r.I("page"), "num", all.Count, "allComentList", list);
            });
            Auth("CommentController/sendComment", r =>
            {
                bool post = r["type"] == "2";
                if (Find(post ? "posts" : "venues", "id", r["insertId"]) == null)
                {
                    return O("loginState", 1, "type", 1);
                }
                if (r["comment"].Trim() == string.Empty)
                {
                    return O("loginState", 1, "type", 2);
                }
                if (r["orderId"] != string.Empty)
                {
                    JsonData o = Find("orders", "orderId", r["orderId"], "userId", Uid(r));
                    if (o == null || N(o, "status") != 5)
                    {
                        return O("loginState", 1, "type", 1);
                    }
                    o["status"] = 6;
                }
                Insert("comments", O("type", post ? 2 : 1, "fishFarmId", post ? 0 : r.I("insertId"), "postId", post ? r.I("insertId") : 0,
                    "userId", Uid(r), "comment", r["comment"], "createTime", Now(), "orderId", r["orderId"]));
                return O("loginState", 1, "type", 0);
            });

            // ------------------------------------------------------------ FollowController (type 1 venue, 2 post, 3 activity)
            Auth("FollowController/follow", r =>
            {
                int type = r.I("type"), op = r.I("operateType");
                JsonData f = Find("follows", "userId", Uid(r), "type", type, "searchId", r["searchId"]);
                int result;
                if (Find(type == 1 ? "venues" : type == 2 ? "posts" : "matches", "id", r["searchId"]) == null)
                {
                    result = 13;
                }
                else if (op == 1)
                {
                    result = f != null ? 15 : 1;
                    if (f == null)
                    {
                        Insert("follows", O("userId", Uid(r), "type", type, "searchId", r.I("searchId")));
                    }
                }
                else
                {
                    result = f == null ? 12 : 1;
                    if (f != null)
                    {
                        Remove("follows", f);
                    }
                }
                return O("loginState", 1, "resultType", result, "operateType", op, "id", r.I("searchId"));
            }, O("loginState", 0, "resultType", 2));
            Auth("FollowController/getMyFollowFishFarmListPagingPro", r =>
            {
                int last;
                JsonData list = Page(MyFollows(r, 1, "venues").Select(v => Shape(FarmOutline, VenueFacts(v, r), v)), r.I("page"), 0, out last);
                return O("resultType", 1, "page", r.I("page"), "totalPage", last, "fishFarmOutlineProList", list);
            }, O("resultType", 2, "page", 0, "totalPage", 0));
            Auth("FollowController/getMyFollowMatchOutLineListPagingPro", r =>
            {
                int last;
                JsonData list = Page(MyFollows(r, 3, "matches").Select(m => Shape(MatchOutLine, MatchFacts(m), m)), r.I("page"), 0, out last);
                return O("resultType", 1, "page", r.I("page"), "totalPage", last, "MatchOutLineProList", list);
            }, O("resultType", 2, "page", 0, "totalPage", 0));
            Auth("FollowController/getMyFollowPostListPaging", r => PostPage(r, MyFollows(r, 2, "posts"), 0),
                O("resultType", 2, "type", 0, "page", 0, "totalPage", 0));

            // ------------------------------------------------------------ PostController (type 1 ordinary, 2 recruiting)
            On("PostController/getPostList", r => PostPage(r, Where("posts", "type", r.I("type")).OrderByDescending(p => N(p, "createTime")), r.I("type")));
            On("PostController/getPostDetail", r =>
            {
                JsonData p = Find("posts", "id", r["postId"]);
                p["glanceCount"] = N(p, "glanceCount") + 1;
                return O("loginState", 1, "postProVo", PostView(p, r), "content", S(p, "content"));
            });
            Auth("PostController/updatePostPraiseNum", r =>
            {
                if (Find("posts", "id", r["id"]) == null)
                {
                    return O("loginState", 1, "resultType", 12, "type", r.I("type"), "id", r.I("id"));
                }
                JsonData praise = Find("praises", "userId", Uid(r), "postId", r["id"]);
                if (r["type"] == "1" && praise == null)
                {
                    Insert("praises", O("userId", Uid(r), "postId", r.I("id")));
                }
                if (r["type"] == "2" && praise != null)
                {
                    Remove("praises", praise);
                }
                return O("loginState", 1, "resultType", 1, "type", r.I("type"), "id", r.I("id"));
            }, O("loginState", 0, "resultType", 2));
            Auth("PostController/deleteMyPublishPost", r =>
            {
                JsonData p = Find("posts", "id", r["id"]);
                int result = p == null ? 10 : N(p, "userId") != Uid(r) ? 11 : 1;
                if (result == 1)
                {
                    Remove("posts", p);
                }
                return O("resultType", result);
            }, O("resultType", 2));
            Auth("PostController/getMyPublishPostListPagingPro", r => PostPage(r, Where("posts", "userId", Uid(r)).OrderByDescending(p => N(p, "createTime")), 0),
                O("resultType", 2, "type", 0, "page", 0, "totalPage", 0));
            Auth("PostController/publishPost", r =>
            {
                int type = r.I("postType") == 2 ? 2 : 1;
                JsonData match = Find("matches", "id", r["matchId"], "userId", Uid(r));
                if (r["title"].Trim() == string.Empty || r["content"].Trim() == string.Empty || (type == 2 && match == null))
                {
                    return O("loginState", 1, "resultType", 11);
                }
                JsonData paths = JsonMapper.ToObject(r["picPathList"] == string.Empty ? "[]" : r["picPathList"]);
                List<JsonData> pictures = new List<JsonData>();
                for (int i = 0; i < paths.Count; i++)
                {
                    string[] bigSmall = paths[i].ToString().Split(',');
                    pictures.Add(O("picPath", bigSmall[0], "listPicPath", bigSmall.Length > 1 ? bigSmall[1] : bigSmall[0]));
                }
                Insert("posts", O("userId", Uid(r), "title", r["title"], "content", r["content"], "type", type, "createTime", Now(),
                    "matchId", type == 2 ? (int)N(match, "id") : 0, "shareCount", 0, "glanceCount", 0, "pictures", Arr(pictures)));
                return O("loginState", 1, "resultType", 1);
            }, O("loginState", 0, "resultType", 2));

            // ------------------------------------------------------------ ShareController
            On("ShareController/share", r =>
            {
                JsonData target = Find(r["type"] == "1" ? "venues" : r["type"] == "2" ? "posts" : "matches", "id", r["searchId"]);
                if (target == null)
                {
                    return O("loginState", 1, "resultType", 1, "searchId", r.I("searchId"));
                }
                target["shareCount"] = N(target, "shareCount") + 1;
                return O("loginState", 1, "resultType", 0, "searchId", r.I("searchId"));
            });
            Auth("ShareController/shareOrder", r =>
            {
                JsonData o = Find("orders", "orderId", r["orderId"], "userId", Uid(r));
                if (o == null)
                {
                    return O("loginState", 1, "operationType", 1);
                }
                JsonData reward = Rows("redMoney").FirstOrDefault(p => B(p, "shareReward") && Gettable(p) && Holding(r.User, p) == null);
                if (B(o, "shareRewarded") || reward == null || Claim(r.User, reward) != 0)
                {
                    return O("loginState", 1, "operationType", 0, "redmoneyId", -1, "money", 0L);
                }
                o["shareRewarded"] = true;
                return O("loginState", 1, "operationType", 0, "redmoneyId", (int)N(reward, "id"), "money", N(reward, "money"));
            });

            // ------------------------------------------------------------ MatchController (an activity is named by its orderId)
            On("MatchController/getMatchByPage", r =>
            {
                int page = Math.Max(1, r.I("msg")), last;
                JsonData list = Page(Rows("matches").Where(m => !B(m, "deleted") && MatchStatus(m) >= 1 && MatchStatus(m) <= 5)
                    .OrderByDescending(m => N(m, "createTime")).Select(MatchView), page, 1, out last);
                return O("loginState", 1, "pageVo", O("currentPage", page, "totalPage", last, "matchBases", list));
            });
            On("MatchController/getMatchInfo", r =>
            {
                JsonData m = Find("matches", "orderId", r["msg"]);
                if (m == null || B(m, "deleted"))
                {
                    return O("loginState", 1, "flag", "1", "errorMsg", "活动不存在");
                }
                JsonData mine = MySignUp(r, m);
                return O("loginState", 1, "flag", "0", "match", MatchView(m), "fishFarm", Shape(FarmBase, Find("venues", "id", N(m, "fishFarmId"))),
                    "signUp", mine != null && PaidStates.Contains((int)N(mine, "status")), "check", mine != null && N(mine, "ticketStatus") == 0 ? 1 : 0);
            });
            On("MatchController/getMatchSignUpUser", r =>
            {
                JsonData m = Find("matches", "orderId", r["msg"]);
                if (m == null)
                {
                    return O("loginState", 1, "errorMsg", "活动不存在");
                }
                int page = Math.Max(1, r.I("page")), last;
                JsonData list = Page(Players(m).Select(o => Shape(UserBase, Find("users", "id", N(o, "userId")))), page, 1, out last);
                return O("loginState", 1, "pageVo", O("currentPage", page, "totalPage", last, "userBases", list));
            });
            Auth("MatchController/matchSignUp", r =>
            {
                JsonData m = Find("matches", "orderId", r["msg"]);
                if (m == null || B(m, "deleted"))
                {
                    return O("loginState", 1, "flag", 1, "errorMsg", "活动不存在");
                }
                if (MatchStatus(m) != 1)
                {
                    return O("loginState", 1, "flag", 5);
                }
                JsonData mine = MySignUp(r, m);
                if (mine != null && N(mine, "status") == 0)
                {
                    return O("loginState", 1, "flag", 0, "orderId", S(mine, "orderId"));
                }
                if (mine != null)
                {
                    return O("loginState", 1, "flag", 2, "errorMsg", "已报名");
                }
                if (Players(m).Count() >= N(m, "maxPeopleCount"))
                {
                    return O("loginState", 1, "flag", 3, "errorMsg", "报名人数已满");
                }
                JsonData o = NewOrder(r, 2, N(m, "fee"), O("matchId", N(m, "id"), "fishFarmId", N(m, "fishFarmId"), "ticketNum", 1,
                    "startTime", N(m, "matchStartTime"), "endTime", N(m, "matchEndTime"), "des", N(m, "fee") / 100.0 + "元"));
                return O("loginState", 1, "flag", 0, "orderId", S(o, "orderId"));
            });
            Auth("MatchController/cancelMatch", r =>
            {
                JsonData m = Find("matches", "orderId", r["msg"], "userId", Uid(r));
                if (m == null)
                {
                    return O("loginState", 1, "flag", "1", "errorMsg", "不是你发布的活动");
                }
                m["status"] = 6;
                foreach (JsonData o in Where("orders", "type", 2, "matchId", N(m, "id")).Where(o => N(o, "status") == 1).ToList())
                {
                    Refund(o, 0);
                }
                return O("loginState", 1, "flag", "0");
            });
            Auth("MatchController/cancelSignUpMatch", r =>
            {
                JsonData m = Find("matches", "orderId", r["msg"]);
                if (m != null && N(m, "userId") == Uid(r))
                {
                    m["deleted"] = true;
                    return O("loginState", 1);
                }
                JsonData mine = m == null ? null : MySignUp(r, m);
                if (mine == null || N(mine, "status") != 0)
                {
                    return O("loginState", 1, "errorMsg", "没有可取消的报名");
                }
                mine["status"] = 4;
                return O("loginState", 1);
            });
            Auth("MatchController/getSelfPublishMatchByPage", r =>
            {
                IEnumerable<JsonData> mine = Where("matches", "userId", Uid(r)).Where(m => !B(m, "deleted"))
                    .OrderByDescending(m => N(m, "createTime")).Select(MatchView);
                int page = Math.Max(1, r.I("msg")), last = 1;
                JsonData list = r.I("msg") == -1 ? Arr(mine) : Page(mine, page, 1, out last);
                return O("loginState", 1, "matchBases", list, "pageVo", O("currentPage", page, "totalPage", last, "matchBases", list));
            });
            On("MatchController/getSendPostSeverFee", r => N(Db["settings"], "postFee"));
            Auth("MatchController/createMatch", r =>
            {
                JsonData m = JsonMapper.ToObject(r["msg"]);
                JsonData v = Find("venues", "id", N(m, "fishFarmId"));
                if (v == null || S(m, "title").Trim() == string.Empty || N(m, "minPeopleCount") > N(m, "maxPeopleCount")
                    || N(m, "matchStartTime") > N(m, "matchEndTime"))
                {
                    return O("loginState", 1, "errorMsg", "活动信息不正确");
                }
                JsonData o = NewOrder(r, 1, N(Db["settings"], "postFee"), O("fishFarmId", N(v, "id"), "ticketNum", 0,
                    "startTime", N(m, "matchStartTime"), "endTime", N(m, "matchEndTime"), "des", "活动发布费"));
                string hours = Local(N(m, "matchStartTime")).ToString("HH:mm") + "-" + Local(N(m, "matchEndTime")).ToString("HH:mm");
                JsonData match = Insert("matches", Shape(Match, O("orderId", S(o, "orderId"), "userId", Uid(r), "status", 0, "createTime", Now(),
                    "fishFarmName", S(v, "name"), "fishFarmAddr", S(v, "addr"), "specificTime", hours), m));
                o["matchId"] = N(match, "id");
                return O("loginState", 1, "flag", 0, "orderId", S(o, "orderId"));
            });

            // ------------------------------------------------------------ OrderController
            Auth("OrderController/getPreOrderInfo", r =>
            {
                JsonData o = MyOrder(r, r["orderId"]);
                JsonData gb = Find("groupBuys", "id", N(o, "groupBuyId"));
                JsonData pre = O("fishFarmName", OrderPlace(o, "name"), "fishFarmAddr", OrderPlace(o, "addr"),
                    "startTime", N(o, "startTime"), "endTime", N(o, "endTime"), "orderId", S(o, "orderId"),
                    "systemRedMoneyPros", Arr(Packs(r.User, true).Where(h => !PastDue(h))
                        .Select(h => O("redMoneyBase", Shape(RedMoney, Pack(h)), "redMonryUserId", (int)N(h, "id")))),
                    "fishFarmRedMoneyBaseList", Arr(Packs(r.User, false).Where(h => !PastDue(h) && N(Pack(h), "fishFarmId") == N(o, "fishFarmId"))
                        .Select(h => Shape(RedMoney, Pack(h)))),
                    "amount", N(r.User, "money"), "orderType", (int)N(o, "type"),
                    "fishFarmGroupBuy", gb == null ? null : Shape(GroupBuy, O("orderCount", GroupCount(gb)), gb),
                    "totalFee", N(o, "fee"), "des", S(o, "des"));
                return O("loginState", 1, "preOrderVo", pre);
            });
            Auth("OrderController/prePayOrder", r =>
            {
                JsonData o = MyOrder(r, r["orderId"]);
                if (o == null || N(o, "status") != 0)
                {
                    return O("loginState", 1, "flag", 100);
                }
                JsonData sys = r.I("redMoneyUserId") > 0 ? Find("userRedMoney", "id", r["redMoneyUserId"], "userId", Uid(r))
                    : Find("userRedMoney", "redMoneyId", r["systemRedMoneyId"], "userId", Uid(r));
                JsonData farm = Find("userRedMoney", "redMoneyId", r["fishFarmRedMoneyId"], "userId", Uid(r));
                if (sys != null && (PastDue(sys) || N(Pack(sys), "fishFarmId") != 0)) sys = null;
                if (farm != null && (PastDue(farm) || N(Pack(farm), "fishFarmId") != N(o, "fishFarmId"))) farm = null;
                long sysFee = Math.Min(N(o, "fee"), N(Pack(sys), "money"));
                long farmFee = Math.Min(N(o, "fee") - sysFee, N(Pack(farm), "money"));
                long left = N(o, "fee") - sysFee - farmFee;
                long self = r["userLeftAmount"].ToLower() == "true" ? Math.Min(left, N(r.User, "money")) : 0;
                o["systemRedMoneyFee"] = sysFee;
                o["fishFarmRedMoneyFee"] = farmFee;
                o["selfAmountFee"] = self;
                o["trueFee"] = left - self;
                o["payMethod"] = r["payMethod"];
                o["systemPackId"] = (int)N(sys, "id");
                o["farmPackId"] = (int)N(farm, "id");
                JsonData reply = O("loginState", 1, "flag", 0, "orderType", (int)N(o, "type"), "orderId", S(o, "orderId"));
                if (left - self == 0)
                {
                    Pay(o, r.User);
                    reply["needOpenPayUtil"] = 0;
                    return reply;
                }
                string stamp = (Now() / 1000).ToString(), nonce = Guid.NewGuid().ToString("N");
                reply["needOpenPayUtil"] = 1;
                // No request goes to WeChat Pay. The prepay id is "wx" plus the orderId, and the
                // sign is a plain MD5 of that id, the timestamp and the nonce joined together,
                // with no key. WeChat Pay signs the sorted key=value parameters with the
                // merchant's key instead.
                reply["wechatPreOrderInfo"] = O("prepayid", "wx" + S(o, "orderId"), "dateStamp", stamp, "nonceStr", nonce,
                    "sign", BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("wx" + S(o, "orderId") + stamp + nonce))).Replace("-", string.Empty));
                return reply;
            });
            Auth("OrderController/getQRCode", r =>
            {
                JsonData o = MyOrder(r, r["orderId"]);
                return O("loginState", 1, "orderId", S(o, "orderId"), "ticketActivationCode", S(o, "ticketActivationCode"));
            });
            On("OrderController/getTicketCheckStatus", r => PaidStates.Contains((int)N(Find("orders", "orderId", r["orderId"]), "status"))
                && N(Find("orders", "orderId", r["orderId"]), "ticketStatus") == 0 ? 0 : 1);
            // The check-in itself, done by the venue's scanner: by orderId or by the ticket's code.
            On("OrderController/checkMatchTicket", r =>
            {
                JsonData o = r["orderId"] != string.Empty ? Find("orders", "orderId", r["orderId"]) : Find("orders", "ticketActivationCode", r["ticketActivationCode"]);
                if (o == null || N(o, "status") != 1 || N(o, "ticketStatus") == 0)
                {
                    return 1;
                }
                o["ticketStatus"] = 0;
                o["useStatus"] = 1;
                o["status"] = 5;
                return 0;
            });
            Auth("OrderController/getOrderDetails", r =>
            {
                JsonData o = MyOrder(r, r["msg"] != string.Empty ? r["msg"] : r["orderId"]);
                return o == null ? O("loginState", 1, "errorMsg", "订单不存在") : O("loginState", 1, "orderDetails", Details(o));
            });
            Auth("OrderController/getUserAllOrder", r => OrderList(r, o => true));
            Auth("OrderController/getUserFishFarmOrder", r => OrderList(r, o => N(o, "type") >= 3));
            Auth("OrderController/getUserMatchSignUpOrder", r => OrderList(r, o => N(o, "type") <= 2));
            Auth("OrderController/getWaitForPayOrder", r => OrderList(r, o => N(o, "status") == 0));
            Auth("OrderController/getDisEvaluateOrder", r => OrderList(r, o => N(o, "status") == 5));
            Auth("OrderController/refoundTicket", r =>
            {
                JsonData o = Find("orders", "orderId", r["orderId"]);
                int result = o == null ? 1 : N(o, "userId") != Uid(r) ? 2 : N(o, "type") == 4 ? 3
                    : N(o, "status") != 1 || N(o, "ticketStatus") == 0 ? 4 : 0;
                if (result == 0)
                {
                    Refund(o, N(Db["settings"], "serviceFeeRate"));
                }
                return O("loginState", 1, "operateType", result);
            });
            Auth("OrderController/deleteOrCancleOrder", r =>
            {
                JsonData o = Find("orders", "orderId", r["orderId"]);
                int result = o == null ? 1 : N(o, "userId") != Uid(r) ? 2 : 0;
                if (result == 0 && N(o, "status") == 0)
                {
                    o["status"] = 4;
                }
                else if (result == 0)
                {
                    o["deleted"] = true;
                }
                return O("loginState", 1, "operateFlag", result);
            });

            // ------------------------------------------------------------ DiscountController (fishFarmId 0: platform red packets)
            On("DiscountController/getFishFarmRedMoneyVoList", r => Arr(Where("redMoney", "fishFarmId", r["fishFarmId"]).Where(InGetWindow)
                .Select(p => O("redMoneyBase", Shape(RedMoney, p), "flag", r.User != null && Holding(r.User, p) != null ? 1 : 0))));
            Auth("DiscountController/getFishFarmRedMoney", r =>
                O("loginState", 1, "type", Claim(r.User, Find("redMoney", "id", r["redMoneyId"], "fishFarmId", r["fishFarmId"]))));
            Auth("DiscountController/getUserCanGetRedMoneyList", r => O("loginState", 1, "allRedMoneyBaseList",
                Arr(Rows("redMoney").Where(p => B(p, "newUser") && Gettable(p) && Holding(r.User, p) == null).Select(p => Shape(RedMoney, p)))));
            Auth("DiscountController/userGetSystemRedMoney", r =>
            {
                List<int> results = Rows("redMoney").Where(p => B(p, "newUser") && Holding(r.User, p) == null).ToList()
                    .Select(p => Claim(r.User, p)).ToList();
                int missed = results.Count(x => x != 0);
                return O("loginState", 1, "returnType", results.Count == missed ? -1 : missed);
            });
            On("DiscountController/getRedPackSystemUserListPagingPro", r =>
            {
                int last;
                JsonData list = Page(Packs(r.User, true).Where(h => PastDue(h) == (r["pastDue"] == "1"))
                    .Select(h => Shape(SystemPack, O("redMoneyType", N(Pack(h), "type"), "pastDue", PastDue(h)), Pack(h))), r.I("page"), 0, out last);
                return O("page", r.I("page"), "totalPage", last, "redPackSystemProList", list);
            });
            On("DiscountController/getRedPackMerchantUserListPagingPro", r =>
            {
                int last;
                JsonData list = Page(Packs(r.User, false).Where(h => PastDue(h) == (r["pastDue"] == "1"))
                    .Select(h => Shape(MerchantPack, O("fishFarmName", S(Find("venues", "id", N(Pack(h), "fishFarmId")), "name"), "pastDue", PastDue(h)), Pack(h))),
                    r.I("page"), 0, out last);
                return O("resultType", 1, "page", r.I("page"), "totalPage", last, "redPackMerchantProList", list);
            });

            // ------------------------------------------------------------ UploadAndDownController, and the IP look-up
            On("UploadAndDownController/uploadImg", Upload);
            On("UploadAndDownController/uploadImgSaveSmallAndBig", Upload);
            On("ipv4", r => O("ip", r.Ip));
        }

        // ---------------------------------------------------------------- uploads

        /// <summary>Stores the image under a new path and its list-size copy beside it; both are then
        /// served by GET of the path.</summary>
        static object Upload(Req r)
        {
            if (r.Upload == null || r.Upload.Length == 0)
            {
                return O("statusCode", 1, "index", r.I("index"), "errorMsg", "没有图片");
            }
            uploads++;
            string name = "/upload/" + uploads + "." + r.UploadExt;
            string small = "/upload/" + uploads + "_s." + r.UploadExt;
            Files[name] = r.Upload;
            // The list-size copy is the uploaded bytes unchanged under a second path; nothing is
            // resized.
            Files[small] = r.Upload;
            return O("statusCode", 0, "index", r.I("index"), "picPath", name, "listPicPath", small);
        }

        // ---------------------------------------------------------------- users

        static long Uid(Req r)
        {
            return N(r.User, "id");
        }

        /// <summary>The nickname and head picture of a user, under the key names a Vo uses.</summary>
        static JsonData UserFacts(long userId, string nameKey, string headKey)
        {
            JsonData u = Find("users", "id", userId);
            return O(nameKey, S(u, "nickname"), headKey, S(u, "headIconPath"));
        }

        // ---------------------------------------------------------------- venues

        static JsonData VenueFacts(JsonData v, Req r)
        {
            double lat, lon;
            double.TryParse(r["lat"], out lat);
            double.TryParse(r["lon"], out lon);
            int distance = -1;
            if (lat != 0 || lon != 0)
            {
                double rad = Math.PI / 180, dLat = (Dbl(v, "lat") - lat) * rad, dLon = (Dbl(v, "lon") - lon) * rad;
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat * rad) * Math.Cos(Dbl(v, "lat") * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
                distance = (int)(12742000 * Math.Asin(Math.Sqrt(a)));
            }
            long id = N(v, "id");
            return O("distance", distance, "lowPrice", Where("prices", "fishFarmId", id).Select(p => N(p, "price")).DefaultIfEmpty(0).Min().ToString(),
                "commentCount", Where("comments", "type", 1, "fishFarmId", id).Count(), "fishFarmIntro", S(v, "intro"),
                "hasGroupBuy", ActiveGroupBuy(v) != null, "hasRedMoney", Where("redMoney", "fishFarmId", id).Any(Gettable));
        }

        static JsonData ActiveGroupBuy(JsonData v)
        {
            return Where("groupBuys", "fishFarmId", N(v, "id")).FirstOrDefault(g => N(g, "startTime") <= Now() && Now() <= N(g, "endTime"));
        }

        static int GroupCount(JsonData gb)
        {
            return Where("orders", "type", 4, "groupBuyId", N(gb, "id")).Count(o => PaidStates.Contains((int)N(o, "status")));
        }

        /// <summary>The group-buy price now: the base price less everyCut for each paid order, not below minPrice.</summary>
        static long GroupUnitPrice(JsonData gb)
        {
            long price = N(Find("prices", "id", N(gb, "priceId")), "price");
            return Math.Max(N(gb, "minPrice"), price - N(gb, "everyCut") * GroupCount(gb));
        }

        static bool Followed(Req r, int type, long id)
        {
            return r.User != null && Find("follows", "userId", Uid(r), "type", type, "searchId", id) != null;
        }

        static IEnumerable<JsonData> MyFollows(Req r, int type, string table)
        {
            return Where("follows", "userId", Uid(r), "type", type).OrderByDescending(f => N(f, "id"))
                .Select(f => Find(table, "id", N(f, "searchId"))).Where(x => x != null);
        }

        // ---------------------------------------------------------------- red packets
        // redMoney rows are the packets (fishFarmId 0 for the platform's, newUser / shareReward for the
        // new-user and share-reward ones); userRedMoney rows are the ones a user holds (redMoneyId, used).

        static bool InGetWindow(JsonData p)
        {
            return N(p, "startGetTime") <= Now() && Now() <= N(p, "endGetTime");
        }

        static bool Gettable(JsonData p)
        {
            return InGetWindow(p) && N(p, "getCount") < N(p, "count");
        }

        static JsonData Holding(JsonData user, JsonData p)
        {
            return Find("userRedMoney", "userId", N(user, "id"), "redMoneyId", N(p, "id"));
        }

        static JsonData Pack(JsonData holding)
        {
            return holding == null ? null : Find("redMoney", "id", N(holding, "redMoneyId"));
        }

        static IEnumerable<JsonData> Packs(JsonData user, bool platform)
        {
            return user == null ? Enumerable.Empty<JsonData>()
                : Where("userRedMoney", "userId", N(user, "id")).Where(h => (N(Pack(h), "fishFarmId") == 0) == platform);
        }

        static bool PastDue(JsonData holding)
        {
            long end = N(Pack(holding), "endUseTime");
            return B(holding, "used") || (end > 0 && end < Now());
        }

        /// <summary>0 got it, 1 no such packet, 2 none left, 3 outside its time, 5 already held.</summary>
        static int Claim(JsonData user, JsonData p)
        {
            int result = p == null ? 1 : !InGetWindow(p) ? 3 : Holding(user, p) != null ? 5 : N(p, "getCount") >= N(p, "count") ? 2 : 0;
            if (result == 0)
            {
                p["getCount"] = N(p, "getCount") + 1;
                Insert("userRedMoney", O("userId", N(user, "id"), "redMoneyId", N(p, "id"), "used", false, "createTime", Now()));
            }
            return result;
        }

        // ---------------------------------------------------------------- activities
        // Stored status: 0 under review, 1-4 approved (the time then says signing up, sign-up closed,
        // under way or ended), 5 results pending, 6 cancelled.

        static int MatchStatus(JsonData m)
        {
            int status = (int)N(m, "status");
            if (status < 1 || status > 4)
            {
                return status;
            }
            long now = Now();
            return now < N(m, "signUpEndTime") ? 1 : now < N(m, "matchStartTime") ? 2 : now < N(m, "matchEndTime") ? 3 : 4;
        }

        static IEnumerable<JsonData> Players(JsonData m)
        {
            return Where("orders", "type", 2, "matchId", N(m, "id")).Where(o => PaidStates.Contains((int)N(o, "status")));
        }

        static JsonData MatchFacts(JsonData m)
        {
            return O("status", MatchStatus(m), "currentSignUpNum", Players(m).Count());
        }

        static JsonData MatchView(JsonData m)
        {
            return Shape(Match, MatchFacts(m), m);
        }

        static JsonData MySignUp(Req r, JsonData m)
        {
            return r.User == null ? null : Where("orders", "type", 2, "matchId", N(m, "id"), "userId", Uid(r))
                .FirstOrDefault(o => N(o, "status") == 0 || PaidStates.Contains((int)N(o, "status")));
        }

        // ---------------------------------------------------------------- posts

        static JsonData PostView(JsonData p, Req r)
        {
            long id = N(p, "id");
            JsonData match = Find("matches", "id", N(p, "matchId"));
            JsonData pics = p.ContainsKey("pictures") ? p["pictures"] : Arr(new JsonData[0]);
            List<JsonData> picList = new List<JsonData>();
            for (int i = 0; i < pics.Count; i++)
            {
                picList.Add(Shape(PostPic, O("id", i + 1, "picIndex", i, "type", 2, "postId", id), pics[i]));
            }
            return Shape(Post, UserFacts(N(p, "userId"), "creatorNickname", "creatorHeadIconPath"),
                O("creatorType", 1, "picpathList", Arr(picList), "commentCount", Where("comments", "type", 2, "postId", id).Count(),
                    "followCount", Where("follows", "type", 2, "searchId", id).Count(), "praiseNum", Where("praises", "postId", id).Count(),
                    "praise", r.User != null && Find("praises", "userId", Uid(r), "postId", id) != null, "follow", Followed(r, 2, id),
                    "orderId", S(match, "orderId"), "fishPerJinPrice", N(match, "fishPerJinPrice"), "fishJinSum", N(match, "fishJinSum")), p);
        }

        static JsonData PostPage(Req r, IEnumerable<JsonData> posts, int type)
        {
            int last;
            JsonData list = Page(posts.Select(p => PostView(p, r)), r.I("page"), 0, out last);
            return O("resultType", 1, "type", type, "page", r.I("page"), "totalPage", last, "postProList", list);
        }

        // ---------------------------------------------------------------- orders

        static JsonData NewOrder(Req r, int type, long fee, JsonData fields)
        {
            JsonData o = O("userId", Uid(r), "type", type, "fee", fee, "trueFee", fee, "status", 0, "useStatus", 0, "ticketStatus", 1,
                "ticketActivationCode", string.Empty, "orderTime", Now(), "payTime", 0L, "payMethod", string.Empty);
            foreach (string key in fields.Keys)
            {
                o[key] = fields[key];
            }
            Insert("orders", o);
            o["orderId"] = DateTime.Now.ToString("yyyyMMddHHmmss") + N(o, "id").ToString("D4");
            return o;
        }

        static JsonData MyOrder(Req r, string orderId)
        {
            return Where("orders", "orderId", orderId, "userId", Uid(r)).FirstOrDefault(o => !B(o, "deleted"));
        }

        /// <summary>Marks an order paid: the balance part is taken, the red packets used, the ticket issued.</summary>
        static void Pay(JsonData o, JsonData user)
        {
            user["money"] = N(user, "money") - N(o, "selfAmountFee");
            foreach (string key in new[] { "systemPackId", "farmPackId" })
            {
                JsonData holding = Find("userRedMoney", "id", N(o, key));
                if (holding != null)
                {
                    holding["used"] = true;
                    Pack(holding)["usedCount"] = N(Pack(holding), "usedCount") + 1;
                }
            }
            o["status"] = 1;
            o["payTime"] = Now();
            o["ticketStatus"] = 1;
            o["ticketActivationCode"] = "TK" + S(o, "orderId");
        }

        /// <summary>Gives back what was paid (online and from the balance) less the fee rate in percent.</summary>
        static void Refund(JsonData o, long feeRate)
        {
            long back = (N(o, "trueFee") + N(o, "selfAmountFee")) * (100 - feeRate) / 100;
            JsonData user = Find("users", "id", N(o, "userId"));
            user["money"] = N(user, "money") + back;
            o["refundFee"] = back;
            o["status"] = 2;
        }

        /// <summary>The venue's name or address for an order (an activity's own venue for types 1 and 2).</summary>
        static string OrderPlace(JsonData o, string key)
        {
            return S(Find("venues", "id", N(o, "fishFarmId")), key);
        }

        static JsonData OrderView(JsonData o)
        {
            return Shape(Order, O("fishFarmName", OrderPlace(o, "name"), "fishFarmAddress", OrderPlace(o, "addr"), "groupBuy", N(o, "type") == 4), o);
        }

        static JsonData Details(JsonData o)
        {
            JsonData gb = Find("groupBuys", "id", N(o, "groupBuyId"));
            int count = gb == null ? 0 : GroupCount(gb);
            bool settled = gb != null && (count >= N(gb, "minGroupBuyNum") || Now() > N(gb, "endTime"));
            long refund = settled ? Math.Max(0, N(o, "fee") - GroupUnitPrice(gb) * N(o, "ticketNum")) : N(o, "refundFee");
            return Shape(OrderDetails, O("fishFarmName", OrderPlace(o, "name"), "fishFarmAddress", OrderPlace(o, "addr"),
                "payStatus", N(o, "status") == 0 ? 1 : 0, "groupBuy", gb != null, "groupBuyNum", settled ? count : -1, "refundFee", refund,
                "redEnvelopeFee", N(o, "systemRedMoneyFee") + N(o, "fishFarmRedMoneyFee"), "currentAccountFee", N(o, "selfAmountFee"),
                "minGroupBuyNum", N(gb, "minGroupBuyNum"), "everyCut", N(gb, "everyCut"), "minPrice", N(gb, "minPrice")), o);
        }

        /// <summary>The user's orders that pass the filter, newest first: all of them, or one page when a
        /// page field is sent.</summary>
        static JsonData OrderList(Req r, Func<JsonData, bool> filter)
        {
            IEnumerable<JsonData> rows = Where("orders", "userId", Uid(r)).Where(o => !B(o, "deleted") && filter(o))
                .OrderByDescending(o => N(o, "orderTime")).Select(OrderView);
            int page = r.I("page"), last = 0;
            JsonData list = r.F.ContainsKey("page") ? Page(rows, page, 0, out last) : Arr(rows);
            return O("loginState", 1, "dataList", list, "pageVo", O("currentPage", page, "totalPage", last, "orderVos", list));
        }

        static DateTime Local(long ms)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime();
        }
    }
}
