namespace GarnoNo
{
    /// <summary>
    /// An object the ObjectPooler hands out and takes back. Init runs each time it comes out of
    /// the pool, CleanUp each time it goes back.
    /// </summary>
    public abstract class PoolableObject : RGMonoBehaviour
    {
        public abstract void Init();

        public abstract void CleanUp();

        /// <summary>
        /// Returns the object to the pool: an inactive pooled object is free for the next request.
        /// </summary>
        public void Deactivate()
        {
            CleanUp();
            gameObject.SetActive(false);
        }
    }
}
