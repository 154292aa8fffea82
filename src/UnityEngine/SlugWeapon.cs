namespace UnityEngine {
    /// <summary>
    /// Fires a copy of its slug forward from the weapon, dealt by the object that holds the weapon.
    /// </summary>
    public class SlugWeapon : Weapon {
        public Slug slugPrefab;
        public float slugSpeed = 10;

        public override void Use() {
            base.Use();
            Slug slug = Instantiate(slugPrefab, transform.position, transform.rotation) as Slug;
            slug.source = transform.root.gameObject;
            slug.GetComponent<Rigidbody>().velocity = transform.forward * slugSpeed;
        }
    }
}
