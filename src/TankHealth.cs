/*
 * Holds a tank's health settings from the inspector: starting health, a slider and fill image for
 * display, colours for full and zero health, and an explosion prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankHealth : MonoBehaviour
{
    public float m_StartingHealth = 100f;               
    public Slider m_Slider;                             
    public Image m_FillImage;                           
    public Color m_FullHealthColor = Color.green;       
    public Color m_ZeroHealthColor = Color.red;         
    public GameObject m_ExplosionPrefab;


    public void TakeDamage (float amount)
    {
        
    }


    void SetHealthUI ()
    {
        
    }


    void OnDeath ()
    {
        
    }
}
