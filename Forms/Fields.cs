namespace Forms
{
	/// <summary>
	/// Control numbers under the names the forms NE (P_NE_1, P_NE_2), SB2, T1, KUSAM and BNM (WSC.cs)
	/// use. A control number is form number * 1000000 + page offset (0, 5000, ...) + field.
	/// Where another form, a sibling form or the base class names the same field by number, that
	/// number is taken (noted at each name: NEA is NE's twin form 188, BN is BNM's twin form 661,
	/// SB1 is SB2's sibling form 540, T2 is T1's sibling form 220); names that no file ties to a
	/// number have a number of their own on the same page that no file uses ("free").
	/// </summary>
	public static class Fields
	{
		public static class Info
		{
			public static class R
			{
				/// <summary>NE page 1 (187000).</summary>
				public static class P_NE_1
				{
					public const long NF_BFKARR_A = 187000010;   // NEA 188000010; SetIfKalenderAr sets it from the year fields
					public const long NF_BFKARR_K = 187000011;   // NEA 188000011
					public const long NF_RAR1V = 187000012;      // NEA 188000012; BRE reads NE's year from 187000012/013
					public const long NF_RAR2V = 187000013;      // NEA 188000013
					public const long NF_FRARAV = 187000014;     // NEA 188000014 (CheckDate)
					public const long NF_DELIGA_A = 187000016;   // free (020/021 are the name and number SetHeader writes)
					public const long NF_DELIGA_K = 187000017;   // free
					public const long NF_DAGARAV = 187000022;    // free
					public const long NF_SKALLA = 187000023;     // the passive box P_NE and INK1 read as 187000023
					public const long NF_TAXID = 187000024;      // NEA 188000024 (CheckPersonNumber)
					public const long NF_PASSIV = 187000025;     // NEA unlocks its 080/090 by NE's 187000025
					public const long NF_VARAV = 187000080;      // NEA 188000080; with 090 the inputs of page 1 not named by number
					public const long NF_FORARAV = 187000090;    // NEA 188000090
					public const long BM_MOMS = 187000900;       // NEA 188000900
					public const long BM_BNE = 187000901;        // NEA 188000901
					public const long BM_AVSK = 187000902;       // NEA 188000902
				}

				/// <summary>NE page 2 (187005); NF_RANST and NF_EXK are fields of the linked BRE (185).</summary>
				public static class P_NE_2
				{
					public const long NF_AGARTARPN = 187005003;  // NEA 188005003 (owner's personal number)
					public const long NF_RAR1F = 187005004;      // free
					public const long NF_SARSKATT = 187005019;   // percent of 187005020 in P_NE; NEA 188005019
					public const long NF_EXPMINSK = 187005020;   // P_NE's menu field with the 50/33/25 % choices
					public const long NF_S6T17 = 187005030;      // the R22 dialog's total, written to 187005030
					public const long NF_OVERSKR40 = 187005037;  // the surplus the interest allocation is capped by
					public const long NF_RANTF = 187005040;      // interest allocation (P_NE's "maximal räntefördelning")
					public const long NF_OVERSKR = 187005043;    // the surplus the 30 % fund is taken of
					public const long NF_PERF = 187005050;       // periodiseringsfond, at most 30 % of 187005043
					public const long NF_R17V = 187005051;       // the surplus the expansion fund is capped by
					public const long NF_EXPMEDEL = 187005060;   // expansion fund allocation
					public const long NF_MINKEXP = 187005061;    // reduction of the expansion fund (min/max from BRE)
					public const long NF_R18 = 187005063;        // automatic amount P_NE recalculates when negative
					public const long NF_MINKSKYLDIG = 187005067; // free
					public const long NF_BORDR = 187005070;      // egenavgift percent of P_NE
					public const long NF_BORDRBPF = 187005079;   // the box that lets 187005040 follow 187005904 alone
					public const long BM_BRE = 187005900;        // links as NEA's 188005900
					public const long BM_BPF = 187005901;
					public const long BM_NEA = 187005902;
					public const long BM_N84 = 187005903;
					public const long NF_R33B = 187005904;       // BRE's cap for 187005040 in P_NE
					public const long NF_R18B = 187005905;       // BRE's cap for 187005060 in P_NE
					public const long BM_BRE2 = 187005906;       // free
					public const long NF_FORELTILLVIND = 187005907; // free
					public const long NF_KYLDIG = 187005913;     // free, beside the boxes 187005910-912 it is handled with
					public const long NF_R1183V = 187005939;     // free in the R22 dialog's block 187005918-941
					public const long NF_RANST = 185000053;      // BRE field P_NE takes the interest cap from
					public const long NF_EXK = 185000092;        // BRE box under which P_NE does not clamp 187005061
				}
			}
		}

		/// <summary>SB2 (542000): two columns of amounts, their totals and the shares INK1 reads.</summary>
		public static class S
		{
			public const long ANDELSKATTEVARDE = 542000075;  // first column's total (SB1: 540000075)
			public const long ANDELSKATTEVARDEX = 542000076; // second column's total
			public const long ANDELPROCENT = 542000077;      // percent of the shares
			public const long ANDELDELAGARE = 542000078;     // first share, read by INK1
			public const long ANDELFRAMSATT = 542000079;     // second share, read by INK1
			public const long ANDELSTALETINT = 542000080;    // free
		}

		/// <summary>T1 (235000).</summary>
		public static class TG
		{
			public const long TG_INK_UNDERSKOTT = 235000010;   // free
			public const long TG_INK_INKOMST = 235000011;      // free
			public const long TG_INK_UNDERSKOTTX = 235000012;  // free
			public const long TG_INK_INK = 235000013;          // free
			public const long TG_IUH_UNDSKOTTFDAR = 235000014; // free
			public const long TG_IUH_FTG = 235000018;          // free
			public const long TG_EGEN = 235000019;             // free
			public const long TG_EGET_EGENAV = 235000020;      // free
			public const long TG_EGET_FEAVGIFT = 235000021;    // free
			public const long TG_KLISTTGA = 235000022;         // positive result, read by INK1 (as T2's 220000028)
			public const long TG_KLISTTGAX = 235000033;        // negative result, read by INK1 (as T2's 220000035)
			public const long TG_KLISTTG2 = 235000901;         // link to INK1 (as T2's 220000901)
		}

		/// <summary>KUSAM (422000).</summary>
		public static class KU
		{
			public const long PAY_PERSONNUMBER = 422000007;  // as KU10's 424000007 (CheckPersonNumber)
		}

		/// <summary>BNM (662000), laid out as its twin BN (661) where BN names the field.</summary>
		public static class BS
		{
			public const long HD_FTG = 662000001;                   // BN 661000001 (name)
			public const long HD_ORGNR = 662000002;                 // BN 661000002 (personal number)
			public const long SEKT_2_71_OMS_F_AV_MOMS_1B = 662000010; // BN 661000010 (25 %); 4314 reads 662000010
			public const long SEKT_2_71_OMS_F_AV_MOMS_1C = 662000011; // BN 661000011 (20 %); 4314 reads 662000011
			public const long HD_AR = 662000015;                    // BN 661000015 (accounting year)
			public const long SEKT_1_1_EJMOMS = 662000020;          // BN 661000020
			public const long SEKT_1_2_SKPW = 662000023;            // BN 661000023
			public const long SEKT_1_4_RES = 662000029;             // BN 661000029
			public const long SEKT_1_9_EJMOMS = 662000044;          // BN 661000044
			public const long SEKT_1_11_EJMOMS = 662000050;         // BN 661000050
			public const long SEKT_1_11_MOMSSATS = 662000052;       // BN 661000052 (percent as text)
			public const long SEKT_1_11_MOMSSATS_ARIO = 662000053;  // BN 661000053
			public const long SEKT_1_11_M_NETTO = 662000054;        // BN 661000054
			public const long SEKT_2_71_OMS_F_AV_MOMS_1 = 662000056; // BN 661000056
			public const long SEKT_2_71_OMS_F_AV_MOMS_2 = 662000059; // BN 661000059 (24.26 % of 056)
			public const long SEKT_1_13_SM = 662000062;             // BN 661000062
			public const long SEKT_1_14_2_SAV_PRIS = 662000065;     // BN 661000065
			public const long SEKT_1_12_SM = 662000068;             // BN 661000068
			public const long SEKT_1_14 = 662000071;                // BN 661000071
			public const long SEKT_1_14_1 = 662000074;              // BN 661000074; 4314 reads 662000074
			public const long SEKT_1_15 = 662000086;                // BN 661000086
			public const long SEKT_1_16 = 662000089;                // BN 661000089; 4314 reads 662000089
			public const long SEK_1_16_NETTO = 662000092;           // BN 661000092
			public const long EK_PROCENT = 662000094;               // BN 661000094
			public const long EK_NETTO = 662000095;                 // BN 661000095
			public const long SEKT_2_71_OMS_F_AV_MOMS_2_AVG = 662000098; // BN 661000098; 4314 reads 662000098
			public const long AVS_TAX_LINK_ONLY_READ = 662000101;   // BN 661000101; 4314 and 4620 read 662000101
			public const long STP_PERIODDAR_1_ANTAL_ANST = 662000110; // free, 110-125
			public const long STP_PERIODDAR_1 = 662000111;
			public const long STP_PERIODDAR_1_FEM_M = 662000112;
			public const long STP_PERIODDAR_2_ANTAL_ANST = 662000113;
			public const long STP_PERIODDAR_2 = 662000114;
			public const long STP_PERIODDAR_3_ANTAL_ANST = 662000115;
			public const long STP_PERIODDAR_3 = 662000116;
			public const long STP_PERIODDAR_4_ANTAL_ANST = 662000117;
			public const long STP_PERIODDAR_4 = 662000118;
			public const long STP_PERIODDAR_5_ANTAL_ANST = 662000119;
			public const long STP_PERIODDAR_5 = 662000120;
			public const long STP_PERIODDAR_6_FEM_M = 662000121;
			public const long STP_PERIODDAR_7_ANTAL_ANST = 662000122;
			public const long STP_PERIODDAR_7 = 662000123;
			public const long ANTAL_ANST_PN_SEKT_1_TOT = 662000124;
			public const long EK_FRITT = 662000125;
			public const long SEKT_2_71_OMS_F_AV_MOMS_1C_PROCENT = 662000900; // BN 661000900; 4314 reads 662000900
		}
	}

	/// <summary>
	/// Form numbers under the names NE uses. NE (187) is linked to the declaration INK1 (102) and
	/// sums itself into it, so the declaration and the "form window" it is summed into are both 102.
	/// BN1213 is BPF (730), which P_NE sums when the same NE fields change.
	/// </summary>
	public static class ControlValue
	{
		public const long R_MAIN_DECLARATION = 102;
		public const long R_FORM_WINDOW = 102;
		public const long R_FORM_NE = 187;
		public const long R_FORM_BRE = 185;
		public const long R_FORM_BN1213 = 730;
		public const long R_FORM_1150 = 525;
		public const long R_FORM_1233 = 330;
		public const long R_FORM_1110R = 515;
		public const long R_FORM_1110J = 510;
		public const long R_FORM_12X2 = 505;
		public const long R_FORM_1200 = 500;
		public const long R_FORM_1200F = 526;
	}

	/// <summary>
	/// Form numbers under the names WSC.cs uses: S is the declaration INK1 (102) that T1 and SB2
	/// feed, T1 is form 235.
	/// </summary>
	public static class Blanketter
	{
		public static class Beteckning
		{
			public const long S = 102;
			public const long T1 = 235;
		}
	}
}
