/*
 * A thrown fireball. Throw must come first: it caches the components and launches the ball.
 * Explode fires when local vertical velocity turns from negative to positive, and 0.75 s later
 * enemies in range take damage.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
	public GameObject fireballEffect;
	public GameObject explosionEffect;
	BoxCollider myCollider;
	Rigidbody myRigidbody;
	Transform myTransform;
	bool hasExploded;
	float lastVelY;
	int damageValue;
	
	// Use this for initialization
	void Start () {
	}

	void FixedUpdate()
	{
		if (!hasExploded) {
			Vector3 localVel = myTransform.InverseTransformDirection(myRigidbody.velocity);
			// Falling and then rising, as after a bounce, sets off the explosion.
			if (lastVelY < 0 && localVel.y > 0) {
				Explode();
			}
			lastVelY = localVel.y;
		}
	}

	void DisableFireballAndApplyDamage()
	{
		fireballEffect.SetActive(false);
		// Works out to damageValue × magic points ÷ 2, cut to an int; 10 and 3 give 15.
		int damage = (int)(damageValue * 2 * Controller.GetMagicPoints() * 0.25f);
		
		// Radius is three times the player's attackRadius, limited to the player's enemy layer.
		Collider[] hits = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, GameController.SharedController().player.attackRadius * 3, GameController.SharedController().player.enemyLayer.value);
		
		for (int i=0; i<hits.Length; i++) {
			if (hits[i].gameObject.GetComponent<Enemy>()) {
				Enemy currEnemy = hits[i].gameObject.GetComponent<Enemy>();
				if (currEnemy.State != Constants.EnemyState.kEnemyDead) {
					currEnemy.ApplyDamage(damage);
				}
			}
		}
		Destroy(gameObject, 5);
	}
	
	void Explode()
	{
		if (!hasExploded) {
			hasExploded = true;
			explosionEffect.SetActive(true);
			Invoke("DisableFireballAndApplyDamage", 0.75f);
		}
	}
	
	public void Throw(Transform playerTransform, int damage)
	{
		myCollider = GetComponent<BoxCollider>();
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = GetComponent<Transform>();
		
		myCollider.enabled = true;
		myRigidbody.isKinematic = false;
		// An impulse along the player's forward, tilted up by 0.8; at a 0.02 s step the scale is
		// 30.
		myRigidbody.AddForce(playerTransform.TransformDirection(new Vector3(0, 0.8f ,1)) * 1500 * Time.fixedDeltaTime, ForceMode.Impulse);
		// Moves the ball out of the player's hierarchy to the root's parent.
		transform.parent = transform.root.parent;
		damageValue = damage;
	}
}
