using Kernel.Data;

namespace DataModel
{
    // Раздел данных скважины
    public class WDP : DMObject { }

    // Контракт на поставку продукции
    public class Contract : DMObject { }

    public class Product : DMObject { }

    public class ProductPackage : DMObject { }

    // Система единиц измерения
    public class UnitSystem : DMObject { }
}
