/*
 * Spline-driven enemy that keeps its spline components disabled until the side-scrolling camera's
 * activation area contains its collider, then follows its spline. Once active, resetOffScreen is
 * checked first and restores the Enemy layer whenever the enemy is off screen. Otherwise
 * destroyOnExitScreen destroys it when it leaves the screen. A player hit moves it to
 * PlayerIgnore, so a reset makes it collidable again.
 */
using UnityEngine;

public class SplineEnemyController : IEnemy
{
	private SplineController splineController;
	private SplineInterpolator splineInterpolator;
	private bool isActive;
    public bool destroyOnExitScreen = true;
	
	private void Start()
    {
		splineController = GetComponent<SplineController>();
		if(splineController != null){
			splineController.enabled = false;	
		}
		splineInterpolator = GetComponent<SplineInterpolator>();
		if(splineInterpolator != null){
			splineInterpolator.enabled = false;
		}
	}
	
	public void setActive(bool val)
    {
		isActive = val;
		
		splineController.enabled = val;
		splineInterpolator.enabled = val;
	}
	
	public void Update()
    {
		// While inactive, every frame polls the activation area; once active, the enemy is reset
		// or, when destroyOnExitScreen is set, destroyed when it goes off screen.
		if(!isActive){
			// Polling assigns false on every inactive frame as well, so the spline stays disabled
			// until the collider enters the area.
			setActive(SideScrollingCamera.IsInActivationArea(collider));
		}
        else if(resetOffScreen)
        {
			CheckForReset();
		}
        else if(destroyOnExitScreen)
        {
            CheckForDestruction();
        }
	}

    public void Reset()
    {
        gameObject.layer = CollisionLayer.Enemy;
    }

    private void CheckForDestruction()
    {
        if (!SideScrollingCamera.IsVisible(collider, true))
        {
            GameObject.Destroy(gameObject);
        }
    }

	private void CheckForReset()
    {
		if(!SideScrollingCamera.IsVisible(collider, true))
        {
			Reset();
		}
	}

	public override void OnHitByPlayer(PlayerController player)
    {
		gameObject.layer = CollisionLayer.PlayerIgnore;
		
		player.Bounce();
	}
	
	public override void OnHitPlayer(PlayerController player)
    {
		gameObject.layer = CollisionLayer.PlayerIgnore;
	}
	
	public bool resetOffScreen;
}
