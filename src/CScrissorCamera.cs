/*
 * Restricts an orthographic camera to a horizontal band between two corner objects while keeping
 * the scene where it would normally appear on screen. In OnPreRender it converts the objects'
 * world y values to viewport fractions, applies them as the camera rect, and rebuilds the
 * projection so the narrowed viewport shows the same part of the scene. This runs once, or every
 * frame when RefreshOnUpdate is set.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618//фикс устарания для UNITY_VERSION 2017.2.0b
#pragma warning disable 649

public class CScrissorCamera : MonoBehaviour
{

    public  bool RefreshOnUpdate;
    public Rect ScissorRect = new Rect(0, 0, 1f, 1f);
    public Transform LeftCornerObject, RightCornerObject;

    private bool Runned;
    Camera m_ScrissorCamera;

    void Start()
    {
        Runned = false;
        m_ScrissorCamera = GetComponent<Camera>();
    }


    void  OnPreRender()
    {
        if (Runned && !RefreshOnUpdate)
        {
            return;
        }

        Runned = true;

        float m_camsize = m_ScrissorCamera.orthographicSize ;
        float m_camheight = m_camsize * 2;

        // The formula treats world y 0 as the view centre: with orthographicSize 5 the view spans
        // 10 units, a right corner at y -3 gives 0.2 and a left corner at y 3 gives 0.8, so the
        // band runs from 0.2 to 0.8 with height 0.6.
        float m_ScrissorY1 = (m_camsize + RightCornerObject.position.y) / m_camheight;
        float m_ScrissorY2 = (m_camsize + LeftCornerObject.position.y) / m_camheight;


        float m_ScrissorHeight = 1f - (m_ScrissorY1 + (1f - m_ScrissorY2));

        ScissorRect.y = m_ScrissorY1 ;	
        ScissorRect.height = m_ScrissorHeight;


        // The full rect is restored before ResetProjectionMatrix so the stored projection is the
        // unclipped one; the translate and scale matrices then stretch it to fit the smaller rect.
        m_ScrissorCamera.rect = new Rect (0, 0, 1f, 1f); 

        m_ScrissorCamera.ResetProjectionMatrix();
        Matrix4x4 m_proejection = m_ScrissorCamera.projectionMatrix;
        m_ScrissorCamera.rect = ScissorRect;    
        Vector2 m_scrissorval = new Vector2(1 / ScissorRect.width, 1 / ScissorRect.height);

        Matrix4x4 m_trans = Matrix4x4.TRS(new Vector3(-ScissorRect.x * 2f * m_scrissorval.x,
	                                                  -ScissorRect.y * 2f * m_scrissorval.y,
	                                                  0f),
                                          Quaternion.identity,
                                          Vector3.one);

        Matrix4x4 m_scale = Matrix4x4.TRS(new Vector3(m_scrissorval.x - 1f, m_scrissorval.y - 1f, 0f),
                                          Quaternion.identity,
                                          new Vector3(m_scrissorval.x, m_scrissorval.y, 1f));

        m_ScrissorCamera.projectionMatrix = m_trans * m_scale * m_proejection;
    }

}
