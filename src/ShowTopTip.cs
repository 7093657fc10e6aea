/*
 * Wires the Button on the same object to show the top tip for m_TipId. A null id shows nothing,
 * while an empty string is still passed on to ShowTop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTopTip : MonoBehaviour {

    public string m_TipId;
	// Use this for initialization
	void Start () {
        this.gameObject.GetComponent<Button>().onClick.AddListener(()=>
            {
                Btn_TriggerClick();
            });
	}
	
	void Btn_TriggerClick () {
        if(m_TipId!=null)
        {
            UIRoot.Instance.ShowTop(m_TipId);
        }
	}
}
