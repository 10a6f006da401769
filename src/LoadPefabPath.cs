/*
 * Resource paths of views loaded through PrefabManage; the same paths other scripts load by
 * literal.
 */
public class LoadPefabPath
{
    public const string WATING_PATH = "Prefab/Wating";
    public const string JUBAO_PATH = "Prefab/Panel_jubao";
    public const string CREATEACTIVITY_PATH = "Prefab/Activity/CreateActivityPage";
    public const string ACTIVITY_ITEM_PATH = "Prefab/Activity/Activity_Item";
    public const string CHOOSECITY_PROVINCEITEM_PATH = "Prefab/Home/ChooseProvinceItem";
    public const string CHOOSECITY_CITYITEM_PATH = "Prefab/Home/ChooseCityItem";
    public const string CONFIRM_ORDER_PAGE_PATH = "Prefab/Myself/ConfirmOrderPage";
}
