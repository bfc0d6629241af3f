/*
 * Ad placement locations, numbered implicitly from zero in declaration order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EasyMobile
{
    public enum ADLocation
    {
        AdLocation_Gift,
        AdLocation_UnlockGun,
        AdLocation_GameOver,
        AdLocation_Reward,
        AdLocation_Offerwall
    }

}
