/*
 * Sizes its box trigger to 1.5 times the camera view and turns presses on it into control:
 * pressing starts the main fighter moving at full time scale, releasing stops it and slows time.
 */
using UnityEngine;

public class Boundary : BaseController
{
    private BoxCollider2D boundareCollider;

    void Start()
    {
        this.boundareCollider = GetComponent<BoxCollider2D>();
        this.ResizeCollider();
    }


    

    private void ResizeCollider()
    {
        // Doubling the top-right corner gives the view size when the camera is centred at the
        // origin: (5, 10) becomes (10, 20), then (15, 30) after the scaling below.
        Vector2 bounds = (Vector2)(Camera.main.ViewportToWorldPoint(new Vector2(1, 1)) * 2);
        bounds.x *= 1.5f;
        bounds.y *= 1.5f;
        this.boundareCollider.size = bounds;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Projectile"))
        {
        }
    }

    /// <summary>
    /// Releasing the touch stops the fighter and, during play, drops time to 0.1 for slow
    /// motion. The ternary is always 0.1 here because the condition already requires PLAYING.
    /// </summary>
    void OnMouseUp()
    {
        if (PlayController.Player.MainFighter)
        {
            PlayController.Player.MainFighter.PlayerMoving.IsMove = false;
        }
            
        if (!PlayerMoving.IsPointerOverGameObject() && PlayController.GameStatus == PlayController.Game_Status.PLAYING)
        {
            Time.timeScale = PlayController.GameStatus == PlayController.Game_Status.PLAYING ? 0.1f : 1f;
        }
    }
    void OnMouseDown()
    {
        // Does nothing when IsPointerOverGameObject reports true, when there is no main fighter,
        // or outside PLAYING; otherwise it undoes the release's slow motion.
        if (!PlayerMoving.IsPointerOverGameObject() && PlayController.Player.MainFighter && PlayController.GameStatus == PlayController.Game_Status.PLAYING)
        {
            Time.timeScale = 1f;

            PlayController.Player.MainFighter.PlayerMoving.CaculOffset();

            PlayController.Player.MainFighter.PlayerMoving.IsMove = true;
        }
    }
}
