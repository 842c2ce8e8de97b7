/*
 * Holds a tank's movement settings from the inspector: player number, movement and turn speeds,
 * and an audio source with idling and driving engine clips plus a pitch range.
 */
using UnityEngine;

public class TankMovement : MonoBehaviour
{
    public int m_PlayerNumber = 1;              
    public float m_Speed = 12f;                 
    public float m_TurnSpeed = 180f;            
    public AudioSource m_MovementAudio;         
    public AudioClip m_EngineIdling;            
    public AudioClip m_EngineDriving;           
    public float m_PitchRange = 0.2f;           

    void Update ()
    {
        
    }
        

    void EngineAudio ()
    {
       
    }


    void FixedUpdate ()
    {
        
    }

    void Move ()
    {
        
    }

    void Turn ()
    {
        
    }
}
