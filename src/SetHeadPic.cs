using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user's nickname on the profile page (on GO). OnHeadPicCtrl calls EditEndName when the
/// pointer leaves the head picture: editing ends, a typed name is kept as mNickName and shown.
/// </summary>
public class SetHeadPic : MonoBehaviour
{
    public InputField nameField;
    public Text nameText;

    void Start()
    {
        nameText.text = PlayerPrefs.GetString("mNickName");
    }

    public void EditEndName()
    {
        if (nameField.text.Length > 0)
        {
            PlayerPrefs.SetString("mNickName", nameField.text);
            nameText.text = nameField.text;
        }
        nameField.text = string.Empty;
        nameField.gameObject.SetActive(false);
    }
}
