using System.Collections.Generic;

public struct EntityStateSnapshot {

	public List<IndexedValue<EntityBody>> Entities;
	public PlatformSnapshot[]             Sensors;

}
