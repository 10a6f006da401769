/*
 * Throws a coin up with one velocity change on Start, pulls it down one second later, and destroys
 * it once it drops below world y 0. SetUI must run before Start for its random velocities to be
 * used.
 */
using UnityEngine;

public class JiangchiItem_jinbiScript : MonoBehaviour
{
    public Rigidbody rigidbody;
    public Animator animator;
    public float v_x= 100f;
    public float v_y = 200f;
    // Start is called before the first frame update
    void Start()
    {
        click();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.transform.position.y < 0) {
            closePage();
        }
    }
    public void closePage() {
        Destroy(this.gameObject);
    }
    public void click() {
        rigidbody.AddForce(v_x,v_y, 0, ForceMode.VelocityChange);
        Invoke("invoke1", 1f);
    }
    public void invoke1()
    {
        rigidbody.AddForce(-v_x/2, -2500, 0, ForceMode.VelocityChange);
    }
    public void SetUI(Vector3 scale) {
        // The integer Range excludes its maximum: v_x falls in -600..599 and v_y in 600..899.
        v_x = UnityEngine.Random.Range(-600, 600);
        v_y = UnityEngine.Random.Range(600, 900);
        this.gameObject.transform.localScale = scale;
    }
}
