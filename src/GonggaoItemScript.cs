using UnityEngine;

/// <summary>
/// Notice item that copies its grandparent's size.
/// </summary>
public class GonggaoItemScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
        // Delayed so the parent layout has set its size before it is copied.
        Invoke("SetSize", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setUI()
    {
        Invoke("SetSize", 0.1f);
    }

    public void SetSize() {
        gameObject.GetComponent<RectTransform>().sizeDelta = gameObject.transform.parent.transform.parent.GetComponent<RectTransform>().sizeDelta;
    }

}
