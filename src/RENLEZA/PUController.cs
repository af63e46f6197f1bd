/*
 * Holds the PU flags for the current scene. On the first Awake, or on first access through
 * Instance, Init copies the eight flags from Player.instance and then calls
 * Player.instance.RemovePU, so Player must exist by then. A second PUController that wakes while
 * another is stored destroys its own GameObject. PowerUps packs the flags into eight bytes, one
 * per flag, and unpacks them in the same order.
 */
using UnityEngine;

namespace RENLEZA
{
    public class PUController : MonoBehaviour
    {
        private static PUController instance;
        public static PUController Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = FindObjectOfType(typeof(PUController)) as PUController;
                }
                // isInited stops Init from running twice, which would copy the flags again after
                // RemovePU has been called.
                if(instance != null && !instance.isInited)
                {
                    instance.Init();
                }
                return instance;
            }
        }
        public PowerUps powerUps;
        public bool isInited = false;

        void Awake()
        {
            // The instance == this check covers the getter having found this object before its
            // Awake ran.
            if(instance == null || instance == this)
            {
                instance = this;
                if(!isInited)
                {
                    Init();
                }
            } else
            {
                Destroy(gameObject);
            }
        }

        public void Init()
        {
            powerUps.PU_BouncyBullets = Player.instance.PU_BouncyBullets;
            powerUps.PU_SniperBullets = Player.instance.PU_SniperBullets;
            powerUps.PU_HeavyBullets = Player.instance.PU_HeavyBullets;
            powerUps.PU_ClusterBullets = Player.instance.PU_ClusterBullets;

            powerUps.PU_Health = Player.instance.PU_Health;
            powerUps.PU_Speed = Player.instance.PU_Speed;
            powerUps.PU_Fire = Player.instance.PU_Fire;
            powerUps.PU_Reflection = Player.instance.PU_Reflection;

            // The flags are copied before RemovePU is called; reversing the order would copy
            // whatever RemovePU leaves on Player.
            Player.instance.RemovePU();
            isInited = true;
        }

        // Структура для десериализации
        public struct PowerUps
        {
            public bool PU_BouncyBullets;
            public bool PU_SniperBullets;
            public bool PU_HeavyBullets;
            public bool PU_ClusterBullets;

            public bool PU_Health;
            public bool PU_Speed;
            public bool PU_Fire;
            public bool PU_Reflection;

            // Сериализация 
            public byte[] serialize()
            {
                // Byte order is 0-3 for the bullet flags, then 4 health, 5 speed, 6 fire and 7
                // reflection, with true stored as 1 and false as 0.
                byte[] bytes = new byte[8];
                bytes[0] = PU_BouncyBullets ? (byte)1 : (byte)0;
                bytes[1] = PU_SniperBullets ? (byte)1 : (byte)0;
                bytes[2] = PU_HeavyBullets ? (byte)1 : (byte)0;
                bytes[3] = PU_ClusterBullets ? (byte)1 : (byte)0;

                bytes[4] = PU_Health ? (byte)1 : (byte)0;
                bytes[5] = PU_Speed ? (byte)1 : (byte)0;
                bytes[6] = PU_Fire ? (byte)1 : (byte)0;
                bytes[7] = PU_Reflection ? (byte)1 : (byte)0;
                return bytes;
            }
            // Десериализация
            public void deserialize(byte[] s)
            {
                // Only a byte equal to 1 counts as true, so any other value clears the flag; the
                // array must hold at least eight bytes.
                PU_BouncyBullets = s[0] == 1 ? true : false;
                PU_SniperBullets = s[1] == 1 ? true : false;
                PU_HeavyBullets = s[2] == 1 ? true : false;
                PU_ClusterBullets = s[3] == 1 ? true : false;

                PU_Health = s[4] == 1 ? true : false;
                PU_Speed = s[5] == 1 ? true : false;
                PU_Fire = s[6] == 1 ? true : false;
                PU_Reflection = s[7] == 1 ? true : false;
            }
        }
    }
}
