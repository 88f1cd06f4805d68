namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// Kinds of Salto objects a component entry stands for. Doors, cabinets, turnstiles, garages
    /// and exit devices are passed (enterable): their access events are sent on the entry's shared
    /// properties.
    /// </summary>
    public enum Entities
    {
        Door,
        Function,
        Group,
        Hotelroom,
        Hotelsuite,
        Location,
        Locker,
        Reservation,
        User,
        Zone,
        Cabinet,
        Garage,
        Turnstile,
        ExitDevice
    }
}
