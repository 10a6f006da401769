using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JiangchiAniScript : MonoBehaviour
{
    public GameObject content;
    // Start is called before the first frame update
    void Start()
    {
        // Starts a self-rescheduling loop of one coin every 0.2s for the component's lifetime.
        LoadJinbi();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void startShowJinbi() {
        StartCoroutine(LoadJinbiAni());
    }
    IEnumerator LoadJinbiAni() {
        for (int i=0;i<30;i++) {
            for (int n = 0; n < 10; n++)
            {
                // Each LoadJinbi call reschedules the one spawn chain, so this burst adds only its
                // 300 coins.
                LoadJinbi();
            }           
            yield return new WaitForSeconds(0.2f);
        }
    }
    public void LoadJinbi()
    {

        float scale = UnityEngine.Random.Range(0.6f, 1f);
        GameObject go = PrefabManage.loadPerfab2("Prefab/Myself/jiangchiItem_jinbi", content);
        go.GetComponent<JiangchiItem_jinbiScript>().SetUI(new Vector3(scale, scale, scale));
        CancelInvoke("LoadJinbi");
        Invoke("LoadJinbi", 0.2f);
    }
}
