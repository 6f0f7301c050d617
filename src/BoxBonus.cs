/*
 * Pairs a bonus type with the amount a box awards for it.
 */
using UnityEngine;

public class BoxBonus {

    public EBonusType bonus_type;
    public float count;

    public BoxBonus(EBonusType bonus_type, float count)
    {
        this.bonus_type = bonus_type;
        this.count = count;
    }
}
