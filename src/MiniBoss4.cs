/*
 * Boss with two satellite parts, 2 and 3, that drift to a new random local position every 1.5
 * seconds. Pairs of line renderers with scrolling textures link each satellite to an eye anchor.
 * Shooting and the satellites' colliders stay off for the first three seconds, and a satellite
 * that is gone has its two lines hidden.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MiniBoss4 : Boss 
{
    public LineRenderer LineRendererL;

    public LineRenderer LineRendererL2;

    public LineRenderer LineRendererR;

    public LineRenderer LineRendererR2;

    public Transform EyeConnect1;
    
    public Transform EyeConnect2;

    /// <summary>
    /// The texture offset moves by this many units per second.
    /// </summary>
    private float _textureScrollSpeed = 0.2f;
    
    
    /// <summary>
    /// World units covered by one texture repeat along a line.
    /// </summary>
    private float _textureLengthScale  = 2;

    public override void Start()
    {
        base.Start();

        IsShoot = false;

        StartCoroutine(AppearMainPart());

        MainPartMove();

        MainParts[2].Collider2D.enabled = false;
        MainParts[3].Collider2D.enabled = false;
    }

    void MainPartMove()
    {
        StartCoroutine(_MainPartMove());
    }

    /// <summary>
    /// Each round starts a new coroutine for the next one, so the satellites keep moving for as
    /// long as this object runs coroutines.
    /// </summary>
    IEnumerator _MainPartMove()
    {
        // Unity's null check also fails for destroyed objects, so a destroyed satellite is
        // skipped.
        if (MainParts[2])
        {
            MainParts[2].transform.DOLocalMove(
                new Vector2(Random.Range(-2.2f, -0.7f), Random.Range(-0.7f, -1.5f)), 1.5f);
        }
        if (MainParts[3])
        {
            MainParts[3].transform.DOLocalMove(
                new Vector2(Random.Range(0.7f, 2.2f), Random.Range(-0.7f, -1.5f)), 1.5f);
        }
        
        yield return new WaitForSeconds(1.5f);

        MainPartMove();
    }

    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(3);

        IsShoot = true;
        
        MainParts[2].Collider2D.enabled = true;

        MainParts[3].Collider2D.enabled = true;
    }

    private void Update()
    {
        if (MainParts[2])
        {
            // The distance comes from the endpoints set on the last frame, so the tiling lags the
            // movement by one frame; 4 units at a scale of 2 repeat the texture twice.
            float distance = Vector3.Distance(LineRendererL.GetPosition(0), LineRendererL.GetPosition(1));

            LineRendererL.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1);

            // Changing sharedMaterial affects every renderer that uses that material.
            LineRendererL.sharedMaterial.mainTextureOffset -=
                new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            LineRendererL.SetPosition(0, EyeConnect1.position);
            LineRendererL.SetPosition(1, MainParts[2].AliveBody.transform.position);


            LineRendererL2.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1);

            LineRendererL2.sharedMaterial.mainTextureOffset -=
                new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            // The second line runs in the opposite direction, from the part to the eye.
            LineRendererL2.SetPosition(1, EyeConnect1.position);
            LineRendererL2.SetPosition(0, MainParts[2].AliveBody.transform.position);
        }
        else
        {
            LineRendererL2.gameObject.SetActive(false);
            
            LineRendererL.gameObject.SetActive(false);
        }

        if (MainParts[3])
        {
            float distance2 = Vector3.Distance(LineRendererR.GetPosition(0), LineRendererR.GetPosition(1));

            LineRendererR.sharedMaterial.mainTextureScale = new Vector2(distance2 / _textureLengthScale, 1);

            LineRendererR.sharedMaterial.mainTextureOffset -=
                new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            LineRendererR.SetPosition(0, EyeConnect2.position);
            LineRendererR.SetPosition(1, MainParts[3].AliveBody.transform.position);


            LineRendererR2.sharedMaterial.mainTextureScale = new Vector2(distance2 / _textureLengthScale, 1);

            LineRendererR2.sharedMaterial.mainTextureOffset -=
                new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            LineRendererR2.SetPosition(1, EyeConnect2.position);
            LineRendererR2.SetPosition(0, MainParts[3].AliveBody.transform.position);
        }
        else
        {
            LineRendererR.gameObject.SetActive(false);
            
            LineRendererR2.gameObject.SetActive(false);
        }
    }
}
