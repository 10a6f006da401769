/*
 * Collects the form for a new match, sends it as JSON and opens a pre-order page with the order id
 * from the reply. Start subscribes the reply handlers and the MobileInput keyboard events, fills
 * the date and hour texts with defaults and requests the posting fee shown on the publish button.
 * The date pickers write into timeTextList, the farm search sets selectFishFarmId, and upload
 * replies set picPath; TrueClick reads all of these on submit. ClosePage removes a leftover
 * picture chooser, then both sets of handlers, before destroying the page.
 */
using LitJson;
using Mopsicus.Plugins;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class CreateActivityScript : MonoBehaviour, PageInterface
    {
        public InputField activityNameInput;//活动名称

        public InputField baomingMoneyInput;//报名费

        public InputField fishpondMoneyInput;//渔场费

        public InputField fishpondNameInput;//渔场名字

        public InputField phoneNumInput;//联系我们

        public InputField peopleNumMinInput;//Min

        public InputField peopleNumMaxInput;//Max

        public InputField fishTypeInput;//本次放养鱼种

        public InputField awardInput;//奖品

        public InputField activityInfoInput;//活动详情

        public InputField zanzhushangInput;//赞助商

        public InputField huiyudanjia;//会员单价

        public InputField huiyunumber;//会员数量

        public GameObject rawImageObj;

        public RawImage rawImage;

        public Text loadPicWaringText;

        public Toggle caipanTrueToggle;

        public GameObject chooseDataContent;
        public GameObject chooseDataContent2;
        public GameObject chooseHourContent;
        /// <summary>
        /// Read by index: 0 and 1 are the sign-up start and end dates, 2 and 3 the match start and
        /// end dates, and 4 and 5 the start and end hours. InitPage, ChooseDataClick and TrueClick
        /// all rely on this order.
        /// </summary>
        public List<Text> timeTextList;

        public Text postFeeText;

        /// <summary>
        /// The picker panel that is currently open, or null; ChooseDataClick destroys it before
        /// opening another.
        /// </summary>
        GameObject ChooseDataObj;

        bool IsCaipanBool;

        /// <summary>
        /// Fee in yuan from the last fee reply.
        /// </summary>
        double postFee;

        //活动发布成功所需参数
        string wechatPreOrderId = string.Empty;
        string openid = "YOUR_WECHAT_APP_ID";
        string mch_id = "YOUR_WECHAT_MCH_ID";
        string noncestr = string.Empty;
        string timestamp = string.Empty;
        string wxSign = string.Empty;
        /// <summary>
        /// -1 means no farm has been chosen yet; TrueClick refuses to submit while it stays -1.
        /// </summary>
        int selectFishFarmId = -1;//选择鱼塘的id

        /// <summary>
        /// Static Android object on which ShowWeChatPay calls openWechatPay; it has to be assigned
        /// before a payment is shown.
        /// </summary>
        public static AndroidJavaObject activity;
        /// <summary>
        /// Index of the highlighted time slot; it starts at 0, so the first ChooseDataClick
        /// recolours slot 0 back to orange.
        /// </summary>
        int timeint;//当前时间选中哪个

        public List<GameObject> inputFieldlist;

        public List<GameObject> tiezilistup = new List<GameObject>();
        /// <summary>
        /// OpenMony shows one of tiezilistup and tiezilist and hides the other.
        /// </summary>
        public List<GameObject> tiezilist = new List<GameObject>();
        public List<InputField> inputFields=new List<InputField>();

        /// <summary>
        /// Empty until an upload reply succeeds; TrueClick sends it as the poster path, so a submit
        /// before then sends an empty path.
        /// </summary>
        string picPath = string.Empty;
        // Start is called before the first frame update
        void Start()
        {
            // These MobileInput handlers are removed again in RemoveListner, before the page is
            // destroyed.
            MobileInput.OnPrepareKeyboard += OnPrepareKeyboard;
            MobileInput.OnShowKeyboard += OnShowKeyboard;

            MobileInput.huoquID+=huoquID;
            initInputFeild();

            AddListener();
            InitPage();

            // The publish button keeps its prefab text until the fee reply arrives.
            getPostFeeRequest();
        }

      
        private void OnPrepareKeyboard(int id)
        {
            Debug.LogFormat("Keyboad will show");
        }

         void initInputFeild(){
        }

        /// <summary>
        /// 焦点变化
        /// </summary>
        /// <param name="num"></param>
        private void inputFeilFcousChange(int num) {
            Debug.Log("焦点变化");
            for (int i = 0; i < inputFields.Count; i++)
            {
                 
            }

        }

        private void huoquID(int id){

        }


        /// <summary>
        /// Only logs the keyboard state; the height is not used for layout.
        /// </summary>
        private void OnShowKeyboard(bool isShow, int height, int id)
        {
            Debug.LogFormat("Keyboad action, show = {0}, height = {1},id={2}", isShow, height,id);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// The CreateActivity subscribed here is the private overload taking a ResponseMsg; the
        /// public parameterless one is the submit button.
        /// </summary>
        public void AddListener() {
            HttpEventHandle.getInstance().CreateActivity += CreateActivity;
            HttpEventHandle.getInstance().getPostFeeCallBack += getPostFeeCallBack;
            HttpEventHandle.getInstance().uploadPicBigResponse += uploadPicBigResponse;
            HttpEventHandle.getInstance().uploadPicResponse += uploadPicResponse;
        }

        public void RemoveListner() {
            HttpEventHandle.getInstance().CreateActivity -= CreateActivity;
            HttpEventHandle.getInstance().getPostFeeCallBack -= getPostFeeCallBack;
            HttpEventHandle.getInstance().uploadPicBigResponse -= uploadPicBigResponse;
            HttpEventHandle.getInstance().uploadPicResponse -= uploadPicResponse;
            MobileInput.OnPrepareKeyboard -= OnPrepareKeyboard;
            MobileInput.OnShowKeyboard -= OnShowKeyboard;
            MobileInput.huoquID -= huoquID;
        }
        
        public void ClosePage()
        {
            // A picture chooser opened by openSelecPic is looked up in the scene by its clone name
            // and destroyed first.
            GameObject thePic=GameObject.Find("choosePicture(Clone)");
            if (thePic != null) {
                Destroy(thePic);
            }
            RemoveListner();
            Destroy(this.gameObject);
        }

        public void StartClosePageAni()
        {
            this.gameObject.GetComponent<Animator>().SetBool("IsClose", true);
        }

        /// <summary>
        /// Slots 0 to 3 get today's date as year/month/day without zero padding. 09 is an integer
        /// literal, so slot 4 reads 9:00, not 09:00; every later slot reads 11:00.
        /// </summary>
        public void InitPage()
        {
            for (int i = 0; i < timeTextList.Count; i++)
            {
                if (i < 4)
                       {
                
                    timeTextList[i].text = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
                }
                else if (i == 4)
                {
                    timeTextList[i].text = 09 + ":" + "00";
                }
                else
                {
                    timeTextList[i].text = 11 + ":" + "00";
                }
            }
        }

    public GameObject open;
    public GameObject close;
    int num;
    /// <summary>
    /// num 0 hides tiezilist and shows tiezilistup plus open; any other value does the reverse and
    /// shows close. The parameter hides the num field, which stays untouched.
    /// </summary>
    public void OpenMony(int num)
    {
        open.SetActive(false);
        close.SetActive(false);
        if (num == 0)
        {
            for (int i = 0; i < tiezilist.Count; i++)
            {
                tiezilist[i].SetActive(false); 
            }
            for (int i = 0; i < tiezilistup.Count; i++)
            {
                tiezilistup[i].SetActive(true );
            }
            open.SetActive(true);
        }
        else {
            for (int i = 0; i < tiezilist.Count; i++)
            {

                tiezilist[i].SetActive(true);
            }
            for (int i = 0; i < tiezilistup.Count; i++)
            {
                tiezilistup[i].SetActive(false);
            }
            close.SetActive(true);
        }
    }


        /// <summary>
        /// Recolours the previously chosen slot orange, destroys any open picker and marks the new
        /// slot red. Types 0 and 1 open a date picker in chooseDataContent, 2 and 3 open one in
        /// chooseDataContent2, and any other type opens an hour picker; each picker gets the slot's
        /// Text through SetData.
        /// </summary>
        public void ChooseDataClick(int type) {

            timeTextList[timeint].GetComponent<Text>().color = new Color32(240, 126, 18,255);

            if (ChooseDataObj != null) {

                Destroy(ChooseDataObj);
                ChooseDataObj = null;
            }

            timeTextList[type].GetComponent<Text>().color = Color.red;

            

            if (type == 0 || type == 1)
            {
                ChooseDataObj=PrefabManage.loadPerfab("Prefab/chooseDataPanel", chooseDataContent);
                ChooseDataObj.GetComponent<Riliscript>().SetData(timeTextList[type]);
                ChooseDataObj.transform.SetAsFirstSibling();
            }
            else if (type == 2 || type == 3)
            {
                 ChooseDataObj=PrefabManage.loadPerfab("Prefab/chooseDataPanel", chooseDataContent2);
                ChooseDataObj.GetComponent<Riliscript>().SetData(timeTextList[type]);
                ChooseDataObj.transform.SetAsFirstSibling();
            }
            else {
                 ChooseDataObj=PrefabManage.loadPerfab("Prefab/chooseDataHourPanel",  chooseHourContent);
                ChooseDataObj.GetComponent<RiliHourscript>().SetData(timeTextList[type]);
                ChooseDataObj.transform.SetAsFirstSibling();
            }
            timeint = type;
        }

        /// <summary>
        /// Button entry point; it only forwards to TrueClick, which validates the form and posts
        /// it.
        /// </summary>
        public void CreateActivity() {
            TrueClick();
        }

        public void cancelExitClick() {

        }

        public void TrueClick()
        {
            // Farm fee, fish type, prize, sponsor and description may stay empty; every other text
            // field and a chosen farm are required.
            bool infoIncomplete = activityNameInput.text == string.Empty || baomingMoneyInput.text == string.Empty||
                phoneNumInput.text==string.Empty||fishpondNameInput.text==string.Empty||peopleNumMinInput.text==string.Empty||
                peopleNumMaxInput.text== string.Empty||huiyudanjia.text==string.Empty || huiyunumber.text== string.Empty||selectFishFarmId == -1;

            if (infoIncomplete == false)
            {
                MatchBaseVo matchBaseVo = new MatchBaseVo();

                matchBaseVo.title = activityNameInput.text;
                // Fees are typed in whole yuan and stored in fen, so 15 becomes 1500; text that is
                // not a whole number makes int.Parse throw, and nothing is posted.
                matchBaseVo.fee =int.Parse(baomingMoneyInput.text)*100;
                // An empty farm fee is sent as 0 rather than parsed.
                if (fishpondMoneyInput.text == string.Empty)
                {
                    matchBaseVo.fishFarmFee = 0;
                }
                else {
                    matchBaseVo.fishFarmFee = int.Parse(fishpondMoneyInput.text)*100;
                }
                matchBaseVo.ontactInformation = phoneNumInput.text;
                matchBaseVo.minPeopleCount = int.Parse(peopleNumMinInput.text);
                matchBaseVo.maxPeopleCount = int.Parse(peopleNumMaxInput.text);
                matchBaseVo.refereeNeed= caipanTrueToggle.isOn;
                matchBaseVo.fishType = fishTypeInput.text;
                matchBaseVo.matchPrize = awardInput.text;
                matchBaseVo.sponsor = zanzhushangInput.text;
                matchBaseVo.matchDescription = activityInfoInput.text;
                matchBaseVo.fishFarmId = selectFishFarmId;

                // The unit price may have decimals; 12.5 becomes 1250 fen. It is rounded to the
                // nearest fen, so 0.29 stays 29 fen although the double product is 28.999...
                matchBaseVo.fishPerJinPrice =(int)Math.Round(double.Parse(huiyudanjia.text.ToString())*100);
                matchBaseVo.fishJinSum = int.Parse(huiyunumber.text.ToString()); ;

                // Sign-up start and end take only their dates, each at 00:00.
                matchBaseVo.signUpStartTime= TimeToolScript.TransformTime2(timeTextList[0].text,"00:00");
                matchBaseVo.signUpEndTime= TimeToolScript.TransformTime2(timeTextList[1].text, "00:00");

                // The start uses the date in slot 2 and the end the date in slot 3, each with its
                // own hour, so a match may span days.
                matchBaseVo.matchStartTime= TimeToolScript.TransformTime2(timeTextList[2].text, timeTextList[4].text);
                matchBaseVo.matchEndTime= TimeToolScript.TransformTime2(timeTextList[3].text, timeTextList[5].text);

                matchBaseVo.posterImgPath = picPath;
                
                WWWForm wf=new WWWForm();
                // The whole value object is serialised with LitJson into the msg field.
                wf.AddField("msg", JsonMapper.ToJson(matchBaseVo));
                WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/MatchController/createMatch", wf, Api.CREATEACTIVITY);
              
            }
            else {
                TipsManagerScript.getInstance().SetTipsFalse("请填写完整信息!!");
            }

        }

        /// <summary>
        /// A loginState equal to GlobalData.LLOGIN_EXPIRE raises notLogged and stops. Otherwise a
        /// reply with an errorMsg key shows it and stops; a reply without one shows a success tip
        /// when flag is "0", then in every case reads orderId, opens the pre-order page and starts
        /// the close animation.
        /// </summary>
        private void CreateActivity(ResponseMsg responseMsg) {
            JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);

            int loginState = int.Parse(json["loginState"].ToString());
          
            if (loginState == GlobalData.LLOGIN_EXPIRE)//返回0是未登录
            {
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged(true);
                }
                return;
            }
            else { 
            if(!json.Keys.Contains("errorMsg")){
                string flag=json["flag"].ToString();
                if(flag=="0"){
                    TipsManagerScript.getInstance().SetTipsTrue("提交信息成功!");
                      
                      }
            } else {
                TipsManagerScript.getInstance().SetTipsFalse(json["errorMsg"].ToString());
                 return;
            }

             
            }
            
            //获取id，跳转支付预定界面
            string orderId = json["orderId"].ToString();
            GameObject obj= PrefabManage.loadPerfab("Prefab/Activity/CreateActivityPreOrderPage");
            obj.GetComponent<ActivityPreOderInfoScript>().setOrderId(orderId);
            // The close animation calls ClosePage when it ends.
            StartClosePageAni();

        }

        private void getPostFeeCallBack(ResponseMsg responseMsg) {
            // The fee arrives in fen and is divided as a double, so 150 shows as 1.5元.
            double fee = int.Parse(responseMsg.mesgContent)/100.0;
            // A zero fee shows the plain publish label with no amount.
            if (fee == 0)
            {
                postFeeText.text="发布";
            }
            else {
                postFeeText.text = "发布（"+fee+"元）";
            }
            postFee=fee;
        }

        /// <summary>
        /// statusCode 0 stores picPath and hides the warning text; any other code leaves it
        /// visible, now reading upload failed.
        /// </summary>
        private void uploadPicBigResponse(ResponseMsg responseMsg) {
            JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
            int serverCode = int.Parse(json["statusCode"].ToString());
            if (serverCode == 0)
            {
               picPath = json["picPath"].ToString();
                loadPicWaringText.gameObject.SetActive(false);
            }
            else
            {
                string errorMsg = json["errorMsg"].ToString();
                loadPicWaringText.text = "上传失败";
            }
        }

        private void uploadPicResponse(ResponseMsg response) {
            JsonData json = JsonMapper.ToObject(response.mesgContent);
            int serverCode = int.Parse(json["statusCode"].ToString());
                // Unlike uploadPicBigResponse, this also needs a numeric index field. Both
                // handlers write picPath, so the reply that arrives last decides the poster path.
                int inx = int.Parse(json["index"].ToString());
            if (serverCode == 0)
            {
             picPath = json["picPath"].ToString();
                loadPicWaringText.gameObject.SetActive(false);
            }
            else
            {
                string errorMsg = json["errorMsg"].ToString();
                loadPicWaringText.text = "上传失败";
            }
        }

        private void getPostFeeRequest() {
            WWWForm wf = new WWWForm();
            wf.AddField("msg", string.Empty);

            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/MatchController/getSendPostSeverFee", wf, Api.GET_POST_FEE);
        }

        /// <summary>
        /// loginState 0 raises notLogged, and a non-zero flag shows a failure tip. needOpenPayUtil
        /// 0 means no payment is needed; otherwise, if wechatPreOrderInfo is present, its prepay
        /// id, time stamp, signature and nonce are kept in fields and passed to ShowWeChatPay. With
        /// neither, nothing happens.
        /// </summary>
        private void preOrderResponse(ResponseMsg responseMsg) {
            JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
            int needOpenPayUtil = int.Parse(json["loginState"].ToString());
            if (needOpenPayUtil == 0)
            {
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged(true);
                }
                return;
            }
            int flag = int.Parse(json["flag"].ToString());
            if (flag != 0)
            {
                TipsManagerScript.getInstance().SetTipsFalse("提交预订单信息失败");
                return;
            }
            //不需要支付
            int needPay = int.Parse(json["needOpenPayUtil"].ToString());
            if (needPay == 0)
            {
                TipsManagerScript.getInstance().SetTipsTrue("创建活动成功");
            }
            else if (json.Keys.Contains("wechatPreOrderInfo"))//需要微信支付
            {
                wechatPreOrderId = json["wechatPreOrderInfo"]["prepayid"].ToString();
                timestamp = json["wechatPreOrderInfo"]["dateStamp"].ToString();
                wxSign = json["wechatPreOrderInfo"]["sign"].ToString();
                noncestr = json["wechatPreOrderInfo"]["nonceStr"].ToString();
                ShowWeChatPay(openid, mch_id, wechatPreOrderId, noncestr, timestamp, wxSign);
            }
        }

        public void ReturnWechatPay(string result)
        {
            // The result text is parsed as an integer and cast to PayResultState; each known state
            // is only logged, and other values do nothing.
            switch ((PayResultState)int.Parse(result))
            {
                case PayResultState.Succeed:
                    Debug.Log("支付成功");
                    break;
                case PayResultState.Fail:
                    Debug.Log("支付失败");
                    break;
                case PayResultState.Cancel:
                    Debug.Log("取消支付");
                    break;
            }
        }


        /// <summary>
        /// 显示微信支付界面
        /// </summary>
        private void ShowWeChatPay(string appId,string partnerId,string prepayId,string nonceStr,string timeStamp ,string sign)
        {
             // The server's prepay id, nonce, time stamp and signature, plus partnerId as mch_id,
             // go into a dictionary that is serialised with LitJson and handed to the native
             // openWechatPay.
             string order = JsonMapper.ToJson(new Dictionary<string, string>
              {
                { "appid", "YOUR_WECHAT_APP_ID"},//appid
                { "mch_id",partnerId },//特约商户的id。
                { "prepay_id",prepayId },//微信预订单号
                { "nonce_str",nonceStr},//32位内的随机串，防重发
                { "timestamp",timeStamp },//时间戳，10位即可
                { "wxSign",sign }//服务器返回的签名
            });

            activity.Call("openWechatPay", order);
        }

        /// <summary>
        /// 选择鱼塘
        /// </summary>
        public void searchFishFarm() {
            // Opens the farm search page and gives it selectFishFarm as the callback for a chosen
            // farm.
            GameObject obj = PrefabManage.loadPerfab("Prefab/Home/SearchFishpondPage");
            obj.GetComponent<SearchFishpondScript>().selectFishFarm = selectFishFarm;
        }
        //搜索到了渔场
        private void selectFishFarm(FishPondItemVo fishPondItemVo) {
            // The name only fills the text field; TrueClick checks both it and selectFishFarmId.
            fishpondNameInput.text = fishPondItemVo.name;
            selectFishFarmId = fishPondItemVo.id;
        }

        public void backBtnClick()
        {
            ClosePage();
        }

      
        /// <summary>
        /// 上传图片
        /// </summary>
        public void openSelecPic() {
            // Returns while the native gallery picker is busy, so a second tap opens no second
            // chooser.
            if (NativeGallery.IsMediaPickerBusy())
                return;

            GameObject obj = PrefabManage.loadPerfab("Prefab/choosePicture");
            obj.GetComponent<AddRoundImgScritp>().addBtn();
            // The chooser calls uploadOriginal with the picked texture and its bytes.
            obj.GetComponent<AddRoundImgScritp>().uploadOriginal = uploadOriginal;
            
        }
       
        
        private void uploadOriginal(Texture2D texture,byte[] bytes){
            loadPicWaringText.gameObject.SetActive(true);
            rawImage.gameObject.SetActive(true);
            // The old preview texture is destroyed before it is replaced, since a Texture2D is not
            // freed just by dropping the reference.
            if (rawImage.texture != null)
                Destroy(rawImage.texture);
            rawImage.texture=texture;
            loadPicWaringText.text="上传中";
            // The warning text reads uploading until an upload reply hides it or marks the
            // failure.
            WWWHelper.getInstance().uploadImg("https://www.fishing-app.example:8082/appServer/controller/UploadAndDownController/uploadImg",bytes,Api.UPLOAD_IMAGE_BIG,1);
       
        }

    }

}
