namespace Studio.BC
{
    public enum EnumMailItemStatus
    {
        
    }
}
