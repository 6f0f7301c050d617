using UnityEngine;

public class UIButtonTimer : MonoBehaviour {

    public UILabel timerLabel;
    public int timer = 5;
    private float m_timer = 5;

    //Если этот бул будет выключен, то таймер тоже выключится
    private bool timer_enable = true;
    
    // Use this for initialization
	void Start () {
        m_timer = timer;
	}
	
	// Update is called once per frame
	void Update () {
        //Если Таймер остановили, то не дадим ему обновляться
        if(!timer_enable)
            return;

        this.m_timer -= Time.deltaTime;
        if (timerLabel != null)
        {
            timerLabel.text = ((int)this.m_timer).ToString();
        }
        if (this.m_timer < 1)
        {
            gameObject.SendMessage("OnClick");
            this.timer_enable = false;
        }
	}
}
