/*
 * Spins a wheel about its local X axis every frame while turning is on. The rate comes from the
 * car's speed and is mirrored for left wheels, which are also mounted with a different rotation.
 */
using DG.Tweening;
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    const float cfg_EachTurnDis = 2.0f; //每次转向行进路程
    float m_fTurnSpeed = 0;

    bool isTuring=false;

    public void Init(float Speed, CarWheelType _eType)
    {
        eType = _eType;
        if (eType==CarWheelType.Right)
        {
            transform.localRotation =  Quaternion.Euler(90,0,0);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(-90,180,0);
        }


        // Degrees per second are 54 × Speed, so speed 18 spins at 972; left wheels spin the
        // negative way.
        m_fTurnSpeed = 180 * Speed * (eType == CarWheelType.Right ? 1 : -1)* 0.3f;
        m_Trans = base.transform;

        
    }
    public void UpdateSpeed(float Speed)
    {
        m_fTurnSpeed = 180 * Speed * (eType == CarWheelType.Right ? 1 : -1) * 0.3f;
    }

    public void StartTurn()
    {
        isTuring = true;
    }
    public void StopTurn()
    {
        isTuring = false;
    }

    private void Update()
    {
        if (isTuring)
        {
            m_Trans.Rotate(m_fTurnSpeed * Time.deltaTime,0,0,UnityEngine.Space.Self);
        }
    }

    Transform m_Trans;
    CarWheelType eType;
}
