/*
 * A serializable flag that cannot be cleared once SetToZombie sets it; after that, every
 * AssertNotZombie call throws ZombieException.
 */
using System;
using System.Security.Permissions;
using LorviTor;

namespace GarroNix
{
    [Serializable]
    sealed internal class ZombieGuard
    {
        bool _isZombie = false;

        internal ZombieGuard()
        {
        }
        public void AssertNotZombie()
        {
            if (_isZombie)
            {
                throw new ZombieException();
            }
        }

        public void SetToZombie()
        {
            this._isZombie = true;
        }
        public bool IsZombie()
        {
            return _isZombie;
        }
    }
}
