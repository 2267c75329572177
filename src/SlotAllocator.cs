/*
 * Keeps a small set of integer slots in which -1 marks an empty slot. It fills the lowest free
 * slot on request, empties slots by index, and reports each change through two delegate fields.
 * Every StoreValue method asks one private search for an index, writes the value there and then
 * raises SlotChanged. The searches differ only in where they start: index 0 for the FindFreeSlot
 * group and index 1 for the FindFreeSlotAfterFirst group, so slot 0 can be filled only through a
 * StoreValue that uses the first group. Every ReleaseSlot method resets the given index to -1 and
 * raises SlotReleased. All state lives in the public Slots array, which all of these methods read
 * and write directly.
 */
using System;

public class SlotAllocator
{
    /// <summary>
    /// Starts with five entries, all -1, so all five are free. Any other value counts as occupied,
    /// including other negatives such as -2. The searches read Slots.Length on each call, so a
    /// replacement array of another length works with them unchanged.
    /// </summary>
    public int[] Slots = {-1, -1, -1, -1, -1};

    /// <summary>
    /// Receives the index and the value after the value is already in Slots, so a handler reading
    /// Slots sees the new entry. It stays null until something subscribes, and every store checks
    /// for that before calling.
    /// </summary>
    public Action<int, int> SlotChanged;

    /// <summary>
    /// Receives the index after it has been reset to -1. It is raised on every release, even when
    /// the slot was already empty.
    /// </summary>
    public Action<int> SlotReleased;

    /// <summary>
    /// Fills the lowest free index, counting from 0. With Slots {4, -1, 9, -1, -1}, storing 6 picks
    /// index 1, Slots becomes {4, 6, 9, -1, -1}, and SlotChanged(1, 6) fires. The same value may be
    /// stored any number of times, and each call takes another slot.
    /// </summary>
    public void StoreValue01(int value)
    {
        int num = FindFreeSlot12();
        // When every slot is occupied, the value is dropped without an error and no event is
        // raised. A caller that needs to know whether the store happened must check Slots or
        // listen for SlotChanged.
        if (num != -1)
        {
            // Storing -1 leaves the slot reading as free, so the next store may pick the same
            // index, while SlotChanged still fires for it.
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                // A handler that stores or releases here changes Slots before this method returns.
                // Nothing runs after this call, so the outer store is not disturbed by that.
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Linear scan that begins at index 1, so index 0 is never returned even when it is empty. For
    /// {-1, 3, -1, 8, 2} it returns 2, and for {-1, 3, 5, 8, 2} it returns -1 although slot 0 is
    /// free.
    /// </summary>
    private int FindFreeSlotAfterFirst01()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        // -1 cannot be mistaken for a real index, because real indexes start at 0; every caller
        // tests for it before writing.
        return -1;
    }

    private int FindFreeSlotAfterFirst02()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// An index below 0, or at or beyond Slots.Length, throws IndexOutOfRangeException before any
    /// write, so no event fires. Releasing a slot that already holds -1 still raises SlotReleased.
    /// </summary>
    public void ReleaseSlot01(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0 like StoreValue01. Starting from the initial all-empty array, the
    /// first value lands in slot 0.
    /// </summary>
    public void StoreValue02(int value)
    {
        int num = FindFreeSlot12();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 1. From the initial array, three calls fill slots 1, 2 and 3. Once slots
    /// 1 to 4 are taken, further calls do nothing even if slot 0 is empty.
    /// </summary>
    public void StoreValue03(int value)
    {
        int num = FindFreeSlotAfterFirst01();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Its search starts at index 1, so it skips slot 0 exactly as StoreValue03 does.
    /// </summary>
    public void StoreValue04(int value)
    {
        int num = FindFreeSlotAfterFirst05();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// After a release, the next store whose search reaches this index first will reuse it.
    /// </summary>
    public void ReleaseSlot02(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0; with Slots {1, 2, -1, -1, -1} the value goes to index 2.
    /// </summary>
    public void StoreValue05(int value)
    {
        int num = FindFreeSlot02();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 0, the same kind of search StoreValue28 also calls.
    /// </summary>
    public void StoreValue06(int value)
    {
        int num = FindFreeSlot14();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot03(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0 through the same search as StoreValue21.
    /// </summary>
    public void StoreValue07(int value)
    {
        int num = FindFreeSlot06();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue08(int value)
    {
        int num = FindFreeSlot07();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-1 scan; on {-1, -1, -1, -1, -1} it returns 1, never 0.
    /// </summary>
    private int FindFreeSlotAfterFirst03()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void ReleaseSlot04(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Returns the lowest index holding -1, or -1 when none does, after at most Slots.Length
    /// checks, which is five for the initial array. Because the lowest index wins, a released slot
    /// near the start is refilled before later empty ones: {5, -1, 7, -1, -1} gives 1, not 3.
    /// </summary>
    private int FindFreeSlot01()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlotAfterFirst04()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Searches from index 1, so slot 0 stays free for the index-0 stores.
    /// </summary>
    public void StoreValue09(int value)
    {
        int num = FindFreeSlotAfterFirst07();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot05(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0, through the same search as StoreValue20.
    /// </summary>
    public void StoreValue10(int value)
    {
        int num = FindFreeSlot16();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 1. Mixed with an index-0 store on an empty array, the order matters:
    /// StoreValue11(5) then StoreValue13(6) fills slots 1 and 0, while the reverse order fills 0
    /// then 1.
    /// </summary>
    public void StoreValue11(int value)
    {
        int num = FindFreeSlotAfterFirst03();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-0 scan shared by StoreValue05 and StoreValue14.
    /// </summary>
    private int FindFreeSlot02()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void StoreValue12(int value)
    {
        int num = FindFreeSlot03();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-1 scan; for {-1, 8, 8, -1, 3} it returns 3.
    /// </summary>
    private int FindFreeSlotAfterFirst05()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Searches from index 0; on a full array such as {1, 2, 3, 4, 5} it stores nothing.
    /// </summary>
    public void StoreValue13(int value)
    {
        int num = FindFreeSlot01();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot06(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void StoreValue14(int value)
    {
        int num = FindFreeSlot02();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-0 scan; {-2, -1, 0, 0, 0} gives 1, since -2 counts as occupied.
    /// </summary>
    private int FindFreeSlot03()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlot04()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlotAfterFirst06()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Searches from index 1, so it fills slots 1 to 4 only.
    /// </summary>
    public void StoreValue15(int value)
    {
        int num = FindFreeSlotAfterFirst02();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue16(int value)
    {
        int num = FindFreeSlot08();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue17(int value)
    {
        int num = FindFreeSlot09();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-0 scan shared by StoreValue35 and StoreValue36.
    /// </summary>
    private int FindFreeSlot05()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void StoreValue18(int value)
    {
        int num = FindFreeSlotAfterFirst07();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue19(int value)
    {
        int num = FindFreeSlot04();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue20(int value)
    {
        int num = FindFreeSlot16();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue21(int value)
    {
        int num = FindFreeSlot06();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 1; for {-1, 2, 3, 4, 5} it finds nothing and drops the value.
    /// </summary>
    public void StoreValue22(int value)
    {
        int num = FindFreeSlotAfterFirst06();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-1 scan shared by StoreValue09 and StoreValue18.
    /// </summary>
    private int FindFreeSlotAfterFirst07()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void StoreValue23(int value)
    {
        int num = FindFreeSlotAfterFirst01();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Resets the entry before notifying, so a SlotReleased handler that stores at once can land in
    /// this same slot.
    /// </summary>
    public void ReleaseSlot07(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    private int FindFreeSlotAfterFirst08()
    {
        for (int i = 1; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void StoreValue24(int value)
    {
        int num = FindFreeSlot12();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue25(int value)
    {
        int num = FindFreeSlot15();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 0, through the same search as StoreValue34.
    /// </summary>
    public void StoreValue26(int value)
    {
        int num = FindFreeSlot10();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot08(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot09(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 1, so a value can never reach slot 0 through this path.
    /// </summary>
    public void StoreValue27(int value)
    {
        int num = FindFreeSlotAfterFirst04();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Start-at-0 scan; {0, 0, 0, 0, -1} gives 4, because 0 is an ordinary occupied value.
    /// </summary>
    private int FindFreeSlot06()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void ReleaseSlot10(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot11(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot12(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0; with {-1, 7, -1, -1, -1} the value goes to slot 0 ahead of slot 2.
    /// </summary>
    public void StoreValue35(int value)
    {
        int num = FindFreeSlot05();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot13(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    private int FindFreeSlot07()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlot08()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void ReleaseSlot14(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot15(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void StoreValue36(int value)
    {
        int num = FindFreeSlot05();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    private int FindFreeSlot09()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Start-at-0 scan shared by StoreValue26 and StoreValue34.
    /// </summary>
    private int FindFreeSlot10()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlot11()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Searches from index 0 through the same search as StoreValue33.
    /// </summary>
    public void StoreValue29(int value)
    {
        int num = FindFreeSlot11();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot16(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot17(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Start-at-0 scan shared by StoreValue01, StoreValue02 and StoreValue24.
    /// </summary>
    private int FindFreeSlot12()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void ReleaseSlot18(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot19(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Searches from index 0. Storing the same value twice on {-1, -1, 9, 9, 9} fills slots 0 and 1
    /// with it.
    /// </summary>
    public void StoreValue28(int value)
    {
        int num = FindFreeSlot14();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    private int FindFreeSlot13()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlot14()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void StoreValue30(int value)
    {
        int num = FindFreeSlot01();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 0; after one release of slot 3 on a full array, this call fills slot 3.
    /// </summary>
    public void StoreValue31(int value)
    {
        int num = FindFreeSlot13();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot20(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot21(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    private int FindFreeSlot15()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    public void ReleaseSlot22(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void StoreValue33(int value)
    {
        int num = FindFreeSlot11();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    /// <summary>
    /// Searches from index 1, so on {-1, 1, 1, 1, 1} it stores nothing while an index-0 store would
    /// use slot 0.
    /// </summary>
    public void StoreValue32(int value)
    {
        int num = FindFreeSlotAfterFirst08();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void StoreValue34(int value)
    {
        int num = FindFreeSlot10();
        if (num != -1)
        {
            Slots[num] = value;
            if (this.SlotChanged != null)
            {
                this.SlotChanged(num, value);
            }
        }
    }

    public void ReleaseSlot23(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot24(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Writes -1 without reading the old value, so the previous value is not reported to listeners.
    /// </summary>
    public void ReleaseSlot25(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    public void ReleaseSlot26(int slot)
    {
        Slots[slot] = -1;
        if (this.SlotReleased != null)
        {
            this.SlotReleased(slot);
        }
    }

    /// <summary>
    /// Start-at-0 scan shared by StoreValue10 and StoreValue20; on an empty array it returns 0 at
    /// the first check.
    /// </summary>
    private int FindFreeSlot16()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }
}
