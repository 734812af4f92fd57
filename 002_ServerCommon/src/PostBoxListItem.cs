using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ServerCommon;

using Newtonsoft.Json;

public class PostBoxListItem : MonoBehaviour {

	public PostBoxUI _PostBox;

	public UILabel _SendName;
	public UILabel _SendMessage;
	public UILabel _SendTime;

    public long _MessageIdx;

	public UITexture ut;

    bool bTakeItemFromMessageBox = false;

    public void SetPost(PostBoxUI _post, string _name, string _message, string _time, string _imgaddress, long _idx)
	{
		_PostBox = _post;

		_SendName.text = _name;
		_SendMessage.text = _message;
		_SendTime.text = _time; 
	
		// 이미지
		if (_imgaddress != null) {
			StartCoroutine (LoadImage(_imgaddress));
		}

        _MessageIdx = _idx;
	}
    
	/// <summary>
	/// Keeps the current texture when the download yields none, and sizes the widget to the loaded
	/// texture.
	/// </summary>
	public IEnumerator LoadImage(string address)
	{

        WWW www = new WWW(address);
		yield return www;

		Texture2D mTex = www.texture;

		if (mTex != null)
		{
			ut.mainTexture = mTex;
			ut.MakePixelPerfect();
		}
	}

    /// <summary>
    /// A taken message's row leaves the post box once the reply has come without an error.
    /// </summary>
    void Update()
    {
        if (bTakeItemFromMessageBox)
        {
            bTakeItemFromMessageBox = false;
            if (NetworkCS.CheckNetworkError())
                _PostBox.RemovePost(_MessageIdx);
        }
    }

    public void ReceiveMessage()
    {
        // A coupon mail opens its popup instead; the post box takes it with what is picked there.
        if (_PostBox.OpenCouponPopup(_MessageIdx))
            return;

        // Send To Server
        List<object> SendData = new List<object>();
        SendData.Add(_MessageIdx);

        // Only the message index goes to the server. The reply arrives in
        // TakeItemFromMessageBoxReceive.
        NetworkCS.instance.Connect(PacketType.TakeItemFromMessageBoxRequestParameter, SendData, TakeItemFromMessageBoxReceive, false);
    }

    void TakeItemFromMessageBoxReceive(ref string obj)
    {
        TakeItemFromMessageBoxResultParameter Data = JsonConvert.DeserializeObject<TakeItemFromMessageBoxResultParameter>(obj);

        bTakeItemFromMessageBox = true;
    }
}
