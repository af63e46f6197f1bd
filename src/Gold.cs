using UnityEngine;
 
 
 
public static class Gold {
 
    public delegate void GoldChanged(int value);
    public static event GoldChanged OnGoldChanged;
 
    private const string GOLD = "Gold";
    // Сумма полей -- это реальное количество золота
    static int g1;
    static int g2;
    static int g3;
 
    public static int gold {
        get {
            return g1 + g2 + g3;
        }
 
        private set {
            // Генерируем случайные число -- делители
            g1 = Random.Range(-100000, 100000);
            g2 = Random.Range(-100000, 100000);
            g3 = value - g1 - g2;
            SaveGold();
            if (OnGoldChanged != null) {
                OnGoldChanged(gold);
            }
        }
    }
 
    // Используем конструктор для однократной загрузки данных.
    static Gold() {
        // Runs on first use of Gold, loading the saved value with 100 as default.
        LoadGold();
    }
 
    // Метод вызывается всего один раз в начале игры
    private static void LoadGold() {
        gold = PlayerPrefsPlus.GetInt(GOLD, 100);
    }
 
    private static void SaveGold() {
        // Saves the summed total, not the parts.
        PlayerPrefsPlus.SetInt(GOLD, gold);
    }
 
    public static bool Spend(int value) {
        if (value < 0) return false; // нельзя отдавать отрицательное значение
        // Spending that would leave a negative balance is refused and nothing changes.
        if (gold - value < 0) return false; // не хватает денег
        gold -= value;
        return true;
    }
 
    public static void Make(int value) {
        if (value < 0) return; // нельзя отдавать отрицательное значение
        gold += value;
    }
}
