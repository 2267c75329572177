using UnityEngine;

public struct SyncSnapshot
{
   public int Id;
   public int Slot;
   public Quaternion Rotation;
   public int Flags;

   public void WriteState01(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.PLCPKFPCCIH(-89);
      buffer.KDELCADJEHB(Id);
      buffer.ODIIJGLBHHF(Slot);
      buffer.GPMNFEHPGGL(Rotation);
      buffer.PLCPKFPCCIH(Flags);
   }

   public void ReadState02(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState03(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.PLCPKFPCCIH(93);
      buffer.KDELCADJEHB(Id);
      buffer.APJCDEAHLHN(Slot);
      buffer.OPONIKGIHCC(Rotation);
      buffer.KDELCADJEHB(Flags);
   }

   public void WriteState04(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.AEIIKPDGPHF(35);
      buffer.KDELCADJEHB(Id);
      buffer.PLCPKFPCCIH(Slot);
      buffer.OPONIKGIHCC(Rotation);
      buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState05(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.ODIIJGLBHHF(-4);
      buffer.PLCPKFPCCIH(Id);
      buffer.ODIIJGLBHHF(Slot);
      buffer.MMOCHBBEDMF(Rotation);
      buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState06(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.KDELCADJEHB(-89);
      buffer.AEIIKPDGPHF(Id);
      buffer.ODIIJGLBHHF(Slot);
      buffer.OPONIKGIHCC(Rotation);
      buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState07(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.ODIIJGLBHHF(79);
      buffer.ODIIJGLBHHF(Id);
      buffer.AEIIKPDGPHF(Slot);
      buffer.GPMNFEHPGGL(Rotation);
      buffer.ODIIJGLBHHF(Flags);
   }

   public void WriteState08(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.KDELCADJEHB(22);
      buffer.KDELCADJEHB(Id);
      buffer.KDELCADJEHB(Slot);
      buffer.BIJCFNFOCNP(Rotation);
      buffer.APJCDEAHLHN(Flags);
   }

   public void ReadState09(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState10(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.APJCDEAHLHN(65);
      buffer.APJCDEAHLHN(Id);
      buffer.AEIIKPDGPHF(Slot);
      buffer.MMOCHBBEDMF(Rotation);
      buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState11(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.ODIIJGLBHHF(89);
      buffer.ODIIJGLBHHF(Id);
      buffer.KDELCADJEHB(Slot);
      buffer.MMOCHBBEDMF(Rotation);
      buffer.KDELCADJEHB(Flags);
   }

   public void WriteState12(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.ODIIJGLBHHF(-56);
      buffer.APJCDEAHLHN(Id);
      buffer.ODIIJGLBHHF(Slot);
      buffer.MMOCHBBEDMF(Rotation);
      buffer.KDELCADJEHB(Flags);
   }

   public void ReadState13(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState14(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.DMKMJHGDJHJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState15(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState16(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.APJCDEAHLHN(-52);
      buffer.APJCDEAHLHN(Id);
      buffer.PLCPKFPCCIH(Slot);
      buffer.BIJCFNFOCNP(Rotation);
      buffer.AEIIKPDGPHF(Flags);
   }

   public void ReadState17(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.DMKMJHGDJHJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState18(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState19(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.AEIIKPDGPHF(58);
      buffer.APJCDEAHLHN(Id);
      buffer.APJCDEAHLHN(Slot);
      buffer.BIJCFNFOCNP(Rotation);
      buffer.KDELCADJEHB(Flags);
   }

   public void ReadState20(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.KGDHBJABJEJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState21(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.KDELCADJEHB(-96);
      buffer.APJCDEAHLHN(Id);
      buffer.KDELCADJEHB(Slot);
      buffer.MMOCHBBEDMF(Rotation);
      buffer.KDELCADJEHB(Flags);
   }

   public void ReadState22(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.DMKMJHGDJHJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState23(NetworkBuffer buffer)
   {
      Id = buffer.IIIOOFEFGJK();
      Slot = buffer.IIIOOFEFGJK();
      Rotation = buffer.DMKMJHGDJHJ();
      Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState24(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(135);
       buffer.ODIIJGLBHHF(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.KDELCADJEHB(Flags);
   }

   public void WriteState25(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(-87);
       buffer.ODIIJGLBHHF(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.MMOCHBBEDMF(Rotation);
       buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState26(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(166);
       buffer.AEIIKPDGPHF(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void ReadState27(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState28(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(44);
       buffer.APJCDEAHLHN(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState29(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(123);
       buffer.ODIIJGLBHHF(Id);
       buffer.AEIIKPDGPHF(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.KDELCADJEHB(Flags);
   }
   public void ReadState30(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState31(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(-91);
       buffer.AEIIKPDGPHF(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.MMOCHBBEDMF(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }

   public void ReadState32(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState33(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(7);
       buffer.APJCDEAHLHN(Id);
       buffer.AEIIKPDGPHF(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState34(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.ODIIJGLBHHF(146);
       buffer.AEIIKPDGPHF(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState35(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.ODIIJGLBHHF(101);
       buffer.APJCDEAHLHN(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.KDELCADJEHB(Flags);
   }

   public void WriteState36(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(-162);
       buffer.ODIIJGLBHHF(Id);
       buffer.ODIIJGLBHHF(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState37(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.ODIIJGLBHHF(-165);
       buffer.KDELCADJEHB(Id);
       buffer.ODIIJGLBHHF(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState38(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(143);
       buffer.ODIIJGLBHHF(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState39(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(111);
       buffer.ODIIJGLBHHF(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }

   public void ReadState40(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState41(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(-178);
       buffer.PLCPKFPCCIH(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }

   public void ReadState42(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState43(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState44(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.ODIIJGLBHHF(184);
       buffer.ODIIJGLBHHF(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void ReadState45(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState46(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(85);
       buffer.KDELCADJEHB(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState47(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(-84);
       buffer.KDELCADJEHB(Id);
       buffer.AEIIKPDGPHF(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }

   public void ReadState48(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState49(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState50(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState51(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(-156);
       buffer.APJCDEAHLHN(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.PLCPKFPCCIH(Flags);
   }

   public void ReadState52(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState53(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState54(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState55(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState56(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState57(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState58(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState59(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(-133);
       buffer.PLCPKFPCCIH(Id);
       buffer.ODIIJGLBHHF(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState60(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(181);
       buffer.KDELCADJEHB(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState61(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(156);
       buffer.AEIIKPDGPHF(Id);
       buffer.AEIIKPDGPHF(Slot);
       buffer.MMOCHBBEDMF(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }

   public void WriteState62(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(-178);
       buffer.AEIIKPDGPHF(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.PLCPKFPCCIH(Flags);
   }

   public void WriteState63(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(1007);
       buffer.KDELCADJEHB(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.KDELCADJEHB(Flags);
   }

   public void ReadState64(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState65(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState66(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(-175);
       buffer.PLCPKFPCCIH(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.AEIIKPDGPHF(Flags);
   }

   public void ReadState67(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState68(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState69(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState70(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState71(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState72(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState73(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.DMKMJHGDJHJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState74(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.PLCPKFPCCIH(41);
       buffer.APJCDEAHLHN(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState75(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(24);
       buffer.AEIIKPDGPHF(Id);
       buffer.APJCDEAHLHN(Slot);
       buffer.GPMNFEHPGGL(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState76(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(44);
       buffer.KDELCADJEHB(Id);
       buffer.ODIIJGLBHHF(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.KDELCADJEHB(Flags);
   }

   public void ReadState77(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void ReadState78(NetworkBuffer buffer)
   {
       Id = buffer.IIIOOFEFGJK();
       Slot = buffer.IIIOOFEFGJK();
       Rotation = buffer.KGDHBJABJEJ();
       Flags = buffer.IIIOOFEFGJK();
   }

   public void WriteState79(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.AEIIKPDGPHF(157);
       buffer.AEIIKPDGPHF(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState80(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(158);
       buffer.KDELCADJEHB(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.BIJCFNFOCNP(Rotation);
       buffer.AEIIKPDGPHF(Flags);
   }

   public void WriteState81(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.KDELCADJEHB(-33);
       buffer.PLCPKFPCCIH(Id);
       buffer.KDELCADJEHB(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.APJCDEAHLHN(Flags);
   }

   public void WriteState82(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.APJCDEAHLHN(51);
       buffer.PLCPKFPCCIH(Id);
       buffer.PLCPKFPCCIH(Slot);
       buffer.OPONIKGIHCC(Rotation);
       buffer.ODIIJGLBHHF(Flags);
   }
}
