using UnityEngine;

public class Brick : MonoBehaviour {
    public float power = 20;
    public float radius = 5;
    public float upForce = 1;
    public bool bomb;

    /// <summary>
    /// The E key detonates only bricks marked as bombs.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.E)) {
            if (bomb) {
                Detonate();
            }
        }
    }

    /// <summary>
    /// Для режима бомбы - красим кубик в клевый цвет.
    /// </summary>
    public void MarkAsBomb() {
        GetComponent<Renderer>().material.color = Color.red;
        bomb = true;
    }

    /// <summary>
    /// Детонирует кубик в радиусе заданном. Задаем силу толчка силами взрыв. Отключаем обект.
    /// </summary>
    void Detonate() {
        Vector3 explosionPos = transform.position;
        // Every rigidbody within radius is pushed, then the brick is deactivated rather than
        // destroyed.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (var hit in colliders) {
            var rb = hit.GetComponent<Rigidbody>();
            if (rb != null)
                rb.AddExplosionForce(power, explosionPos, radius, upForce, ForceMode.Impulse);
        }
        gameObject.SetActive(false);
    }
}
