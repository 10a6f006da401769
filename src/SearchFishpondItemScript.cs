using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 搜索鱼池列表item
/// </summary>
public class SearchFishpondItemScript : MonoBehaviour
{
    /// <summary>
    /// 选中鱼池回调
    /// </summary>
    public eventHandle selectFishFarm;
    public delegate void eventHandle(FishPondItemVo fishPondItemVo);
    private int fishopenId;
    private FishPondItemVo fishPondItemVo;
    public Text fishpondNickNameText;
    public Text addressText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Keeps the whole item, so the click callback can hand back all fields, not just the id.
    /// </summary>
    public void SetData(FishPondItemVo fishPondItemVo) {
        this.fishPondItemVo = fishPondItemVo;
        this.fishopenId = fishPondItemVo.id;
       
        fishpondNickNameText.text = fishPondItemVo.name;
        addressText.text = fishPondItemVo.addr;
    }

    public void clickItem() {
        // The callback is assigned by the search page after instantiation; without it clicks are
        // ignored.
        if (selectFishFarm!=null) {
            selectFishFarm(fishPondItemVo);
        }
        
    }
}
