public struct SyncPacket
{
    public SyncPacket.PacketKind Kind;

    public void WriteKind01(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(106);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind02(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind03(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(-158);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind04(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(-173);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind05(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind06(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind07(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind08(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(73);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind09(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind10(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind11(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(67);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind12(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(172);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind13(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(91);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind14(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(-96);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind15(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind16(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(148);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void WriteKind17(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(87);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind18(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(-46);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void ReadKind19(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind20(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(29);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind21(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(195);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind22(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(57);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void ReadKind23(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind24(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(15);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void ReadKind25(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind26(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(-123);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void ReadKind27(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind28(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(-116);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind29(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(-52);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void ReadKind30(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind31(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind32(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind33(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind34(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(66);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind35(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind36(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind37(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind38(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind39(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(90);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind40(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(71);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind41(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(148);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void WriteKind42(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(15);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind43(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind44(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(106);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind45(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind46(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(5);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind47(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind48(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(162);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void ReadKind49(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind50(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(-138);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind51(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind52(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(160);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void WriteKind53(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(17);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void ReadKind54(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind55(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind56(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind57(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(189);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void ReadKind58(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind59(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(-58);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind60(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind61(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind62(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(-34);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind63(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind64(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind65(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(-72);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void ReadKind66(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind67(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(-54);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind68(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(114);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void ReadKind69(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind70(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind71(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind72(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind73(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind74(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void ReadKind75(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind76(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(1004);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind77(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(-156);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind78(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(75);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void WriteKind79(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(-45);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind80(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(-35);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind81(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(-135);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void WriteKind82(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(-6);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void WriteKind83(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.ODIIJGLBHHF(162);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void WriteKind84(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.KDELCADJEHB(-162);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void WriteKind85(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(-141);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void WriteKind86(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.APJCDEAHLHN(186);
        buffer.APJCDEAHLHN((int)Kind);
    }

    public void ReadKind87(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind88(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.AEIIKPDGPHF(90);
        buffer.AEIIKPDGPHF((int)Kind);
    }

    public void ReadKind89(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public void WriteKind90(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(55);
        buffer.PLCPKFPCCIH((int)Kind);
    }

    public void WriteKind91(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(5);
        buffer.KDELCADJEHB((int)Kind);
    }

    public void WriteKind92(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(162);
        buffer.ODIIJGLBHHF((int)Kind);
    }

    public void ReadKind93(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.IIIOOFEFGJK();
    }

    public enum PacketKind
    {
        Invalid,
        TickSynced,
        InitiateGame,
    }
}
