#pragma warning disable 1591

namespace SkatteberakningMain {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// Skatteberakning
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class Skatteberakning : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 177 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabControl tabControl;
        
        #line default
        #line hidden
        
        
        #line 193 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem Fysiker;
        
        #line default
        #line hidden
        
        
        #line 197 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Fysiker_Header;
        
        #line default
        #line hidden
        
        
        #line 212 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas Fysiker_Canvas;
        
        #line default
        #line hidden
        
        
        #line 235 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Utskrift_kund;
        
        #line default
        #line hidden
        
        
        #line 242 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Utskrift_Komplett;
        
        #line default
        #line hidden
        
        
        #line 250 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Debiteringsforteckning;
        
        #line default
        #line hidden
        
        
        #line 284 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Fysiker_Overskjutande_kvarstaende_skattBlock;
        
        #line default
        #line hidden
        
        
        #line 300 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Fysiker_AttFa_AttBetalaBlock;
        
        #line default
        #line hidden
        
        
        #line 319 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Kommunalskatt;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Statlig_skatt;
        
        #line default
        #line hidden
        
        
        #line 327 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Kapital_skatt;
        
        #line default
        #line hidden
        
        
        #line 331 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Egenavgifter;
        
        #line default
        #line hidden
        
        
        #line 335 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Loneskatt;
        
        #line default
        #line hidden
        
        
        #line 339 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Expansionsfond;
        
        #line default
        #line hidden
        
        
        #line 343 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Fatstighetsavgift;
        
        #line default
        #line hidden
        
        
        #line 347 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Avkastningskatt;
        
        #line default
        #line hidden
        
        
        #line 351 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Moms;
        
        #line default
        #line hidden
        
        
        #line 355 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Pensionsavgift;
        
        #line default
        #line hidden
        
        
        #line 359 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Summa_Skatter;
        
        #line default
        #line hidden
        
        
        #line 363 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Skattereduktioner;
        
        #line default
        #line hidden
        
        
        #line 367 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Slutlig_skatt;
        
        #line default
        #line hidden
        
        
        #line 371 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Prelskattereduktion;
        
        #line default
        #line hidden
        
        
        #line 375 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Skatteavdrag;
        
        #line default
        #line hidden
        
        
        #line 379 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Kompletteringsbetalning;
        
        #line default
        #line hidden
        
        
        #line 383 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Forseningsavgift;
        
        #line default
        #line hidden
        
        
        #line 390 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Overskjutande_skatt;
        
        #line default
        #line hidden
        
        
        #line 394 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Ranta;
        
        #line default
        #line hidden
        
        
        #line 401 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_ATT_aterfa_betala;
        
        #line default
        #line hidden
        
        
        #line 405 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Fysiker_Auto;
        
        #line default
        #line hidden
        
        
        #line 408 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Fysiker_Manuellt;
        
        #line default
        #line hidden
        
        
        #line 411 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Transfer;
        
        #line default
        #line hidden
        
        
        #line 420 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Inkomster;
        
        #line default
        #line hidden
        
        
        #line 424 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Grundavdrag;
        
        #line default
        #line hidden
        
        
        #line 429 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Basuppgifter;
        
        #line default
        #line hidden
        
        
        #line 434 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Utlandsk_skatt;
        
        #line default
        #line hidden
        
        
        #line 438 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Fysiker_Ackumulerad_inkomst;
        
        #line default
        #line hidden
        
        
        #line 442 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Fysiker_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 445 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock FysikerGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 455 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox FysikerChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 480 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Fysiker_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 484 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Fysiker_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 490 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem FysikerNY;
        
        #line default
        #line hidden
        
        
        #line 494 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock FysikerNY_Header;
        
        #line default
        #line hidden
        
        
        #line 509 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas FysikerNY_Canvas;
        
        #line default
        #line hidden
        
        
        #line 532 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Utskrift_kund;
        
        #line default
        #line hidden
        
        
        #line 539 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Utskrift_Komplett;
        
        #line default
        #line hidden
        
        
        #line 585 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock FysikerNY_Overskjutande_kvarstaende_skattBlock;
        
        #line default
        #line hidden
        
        
        #line 601 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock FysikerNY_AttFa_AttBetalaBlock;
        
        #line default
        #line hidden
        
        
        #line 620 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Kommunalskatt;
        
        #line default
        #line hidden
        
        
        #line 624 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Statlig_skatt;
        
        #line default
        #line hidden
        
        
        #line 628 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Kapital_skatt;
        
        #line default
        #line hidden
        
        
        #line 632 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Egenavgifter;
        
        #line default
        #line hidden
        
        
        #line 636 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Loneskatt;
        
        #line default
        #line hidden
        
        
        #line 640 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Expansionsfond;
        
        #line default
        #line hidden
        
        
        #line 644 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Fatstighetsavgift;
        
        #line default
        #line hidden
        
        
        #line 648 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Avkastningskatt;
        
        #line default
        #line hidden
        
        
        #line 652 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Moms;
        
        #line default
        #line hidden
        
        
        #line 656 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Pensionsavgift;
        
        #line default
        #line hidden
        
        
        #line 660 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Summa_Skatter;
        
        #line default
        #line hidden
        
        
        #line 664 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Skattereduktioner;
        
        #line default
        #line hidden
        
        
        #line 668 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Slutlig_skatt;
        
        #line default
        #line hidden
        
        
        #line 672 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Prelskattereduktion;
        
        #line default
        #line hidden
        
        
        #line 676 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Skatteavdrag;
        
        #line default
        #line hidden
        
        
        #line 680 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Kompletteringsbetalning;
        
        #line default
        #line hidden
        
        
        #line 684 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Forseningsavgift;
        
        #line default
        #line hidden
        
        
        #line 691 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Overskjutande_skatt;
        
        #line default
        #line hidden
        
        
        #line 695 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Ranta;
        
        #line default
        #line hidden
        
        
        #line 702 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_ATT_aterfa_betala;
        
        #line default
        #line hidden
        
        
        #line 706 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton FysikerNY_Auto;
        
        #line default
        #line hidden
        
        
        #line 709 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton FysikerNY_Manuellt;
        
        #line default
        #line hidden
        
        
        #line 712 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Transfer;
        
        #line default
        #line hidden
        
        
        #line 721 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Inkomster;
        
        #line default
        #line hidden
        
        
        #line 725 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Grundavdrag;
        
        #line default
        #line hidden
        
        
        #line 730 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Basuppgifter;
        
        #line default
        #line hidden
        
        
        #line 735 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Utlandsk_skatt;
        
        #line default
        #line hidden
        
        
        #line 739 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Ackumulerad_inkomst;
        
        #line default
        #line hidden
        
        
        #line 743 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox FysikerNY_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 746 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock FysikerNYGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 749 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox FysikerNYChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 759 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button FysikerNY_Debiteringsforteckning;
        
        #line default
        #line hidden
        
        
        #line 781 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox FysikerNY_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 785 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox FysikerNY_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 791 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem Aktiebolag;
        
        #line default
        #line hidden
        
        
        #line 794 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Aktiebloag_Header;
        
        #line default
        #line hidden
        
        
        #line 808 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas AktieBolag;
        
        #line default
        #line hidden
        
        
        #line 830 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_skriv_ut;
        
        #line default
        #line hidden
        
        
        #line 875 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Overskjutande_KvarSkatt;
        
        #line default
        #line hidden
        
        
        #line 891 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock AttFa_AttBetalaBlock;
        
        #line default
        #line hidden
        
        
        #line 908 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Bolagsskatt;
        
        #line default
        #line hidden
        
        
        #line 912 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Loneskatt;
        
        #line default
        #line hidden
        
        
        #line 916 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Avkastningsskatt;
        
        #line default
        #line hidden
        
        
        #line 920 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Moms;
        
        #line default
        #line hidden
        
        
        #line 924 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Fastighetsskatt;
        
        #line default
        #line hidden
        
        
        #line 928 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Summa_skatter;
        
        #line default
        #line hidden
        
        
        #line 932 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Skatteavdrag;
        
        #line default
        #line hidden
        
        
        #line 936 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Kompletteringsbetalning;
        
        #line default
        #line hidden
        
        
        #line 940 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Forseningsavgift;
        
        #line default
        #line hidden
        
        
        #line 947 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_overskjutandeskatt;
        
        #line default
        #line hidden
        
        
        #line 951 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Ranta;
        
        #line default
        #line hidden
        
        
        #line 958 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_ATT_fa_betala;
        
        #line default
        #line hidden
        
        
        #line 962 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Aktiebolag_Auto;
        
        #line default
        #line hidden
        
        
        #line 965 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Aktiebolag_Manuellt;
        
        #line default
        #line hidden
        
        
        #line 968 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_Transfer;
        
        #line default
        #line hidden
        
        
        #line 972 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_Utlandsk_skatt;
        
        #line default
        #line hidden
        
        
        #line 976 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Aktiebolag_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 979 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_Debiteringsforteckning;
        
        #line default
        #line hidden
        
        
        #line 983 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock ABGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 993 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox ABChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 1031 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RichTextBox Aktiebolag_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 1035 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox AB_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 1041 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem AktieBolag_NY;
        
        #line default
        #line hidden
        
        
        #line 1045 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock AktiebolagNY_Header;
        
        #line default
        #line hidden
        
        
        #line 1059 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas AktieBolagNY;
        
        #line default
        #line hidden
        
        
        #line 1081 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_skriv_utNY;
        
        #line default
        #line hidden
        
        
        #line 1126 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Overskjutande_KvarSkattNY;
        
        #line default
        #line hidden
        
        
        #line 1142 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock AttFa_AttBetalaBlockNY;
        
        #line default
        #line hidden
        
        
        #line 1159 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_BolagsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1163 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_LoneskattNY;
        
        #line default
        #line hidden
        
        
        #line 1167 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_AvkastningsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1171 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_MomsNY;
        
        #line default
        #line hidden
        
        
        #line 1175 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_FastighetsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1179 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_Summa_skatterNY;
        
        #line default
        #line hidden
        
        
        #line 1183 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_SkatteavdragNY;
        
        #line default
        #line hidden
        
        
        #line 1187 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_KompletteringbetalningNY;
        
        #line default
        #line hidden
        
        
        #line 1191 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_ForseningsavgiftNY;
        
        #line default
        #line hidden
        
        
        #line 1198 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_OverskjutandeskattNY;
        
        #line default
        #line hidden
        
        
        #line 1202 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_RantaNY;
        
        #line default
        #line hidden
        
        
        #line 1209 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Aktiebolag_ATT_aterfa_betalaNY;
        
        #line default
        #line hidden
        
        
        #line 1213 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Aktiebolag_AutoNY;
        
        #line default
        #line hidden
        
        
        #line 1216 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Aktiebolag_ManuelltNY;
        
        #line default
        #line hidden
        
        
        #line 1219 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_TransferNY;
        
        #line default
        #line hidden
        
        
        #line 1223 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_Utlandsk_skattNY;
        
        #line default
        #line hidden
        
        
        #line 1227 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox AktiebolagNY_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 1230 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Aktiebolag_DebiteringsforteckningNY;
        
        #line default
        #line hidden
        
        
        #line 1233 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock ABNYGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 1243 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox ABNYChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 1281 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RichTextBox AktiebolagNY_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 1285 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox AktiebolagNY_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 1291 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem SS;
        
        #line default
        #line hidden
        
        
        #line 1295 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Stiftelse_Header;
        
        #line default
        #line hidden
        
        
        #line 1307 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas Stiftelse;
        
        #line default
        #line hidden
        
        
        #line 1329 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_skriv_ut;
        
        #line default
        #line hidden
        
        
        #line 1344 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Stiftelse_IdeelForening;
        
        #line default
        #line hidden
        
        
        #line 1390 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Overskjutande_KvarSkattSS;
        
        #line default
        #line hidden
        
        
        #line 1406 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock AttFa_AttBetalaBlockSS;
        
        #line default
        #line hidden
        
        
        #line 1423 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Bolagsskatt;
        
        #line default
        #line hidden
        
        
        #line 1427 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Loneskatt;
        
        #line default
        #line hidden
        
        
        #line 1431 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Avkastningsskatt;
        
        #line default
        #line hidden
        
        
        #line 1435 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Moms;
        
        #line default
        #line hidden
        
        
        #line 1439 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Fastighetsskatt;
        
        #line default
        #line hidden
        
        
        #line 1443 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Summa_skatter;
        
        #line default
        #line hidden
        
        
        #line 1447 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Skatteavdrag;
        
        #line default
        #line hidden
        
        
        #line 1451 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Kompletteringsbetalning;
        
        #line default
        #line hidden
        
        
        #line 1455 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Forseningsavgift;
        
        #line default
        #line hidden
        
        
        #line 1462 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_overskjutandeskatt;
        
        #line default
        #line hidden
        
        
        #line 1466 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Ranta;
        
        #line default
        #line hidden
        
        
        #line 1473 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_ATT_fa_betala;
        
        #line default
        #line hidden
        
        
        #line 1477 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Stiftelse_Auto;
        
        #line default
        #line hidden
        
        
        #line 1480 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Stiftelse_Manuellt;
        
        #line default
        #line hidden
        
        
        #line 1483 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_Transfer;
        
        #line default
        #line hidden
        
        
        #line 1487 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_Utlandsk_skatt;
        
        #line default
        #line hidden
        
        
        #line 1491 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Stiftelse_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 1494 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_Debiteringsforteckning;
        
        #line default
        #line hidden
        
        
        #line 1497 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock StiftelseGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 1507 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox StiftelseChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 1542 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RichTextBox Stiftelse_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 1546 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Stiftelse_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 1552 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem Stiftelse_NY;
        
        #line default
        #line hidden
        
        
        #line 1556 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock StiftelseNY_Header;
        
        #line default
        #line hidden
        
        
        #line 1568 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas StiftelseNY;
        
        #line default
        #line hidden
        
        
        #line 1590 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_skriv_utNY;
        
        #line default
        #line hidden
        
        
        #line 1605 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox Stiftelse_IdeelForeningNY;
        
        #line default
        #line hidden
        
        
        #line 1651 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock Overskjutande_KvarSkattNYSS;
        
        #line default
        #line hidden
        
        
        #line 1667 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock AttFa_AttBetalaBlockNYSS;
        
        #line default
        #line hidden
        
        
        #line 1684 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_BolagsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1688 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_LoneskattNY;
        
        #line default
        #line hidden
        
        
        #line 1692 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_AvkastningsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1696 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_MomsNY;
        
        #line default
        #line hidden
        
        
        #line 1700 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_FastighetsskattNY;
        
        #line default
        #line hidden
        
        
        #line 1704 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_Summa_skatterNY;
        
        #line default
        #line hidden
        
        
        #line 1708 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_SkatteavdragNY;
        
        #line default
        #line hidden
        
        
        #line 1712 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_KompletteringbetalningNY;
        
        #line default
        #line hidden
        
        
        #line 1716 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_ForseningsavgiftNY;
        
        #line default
        #line hidden
        
        
        #line 1723 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_OverskjutandeskattNY;
        
        #line default
        #line hidden
        
        
        #line 1727 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_RantaNY;
        
        #line default
        #line hidden
        
        
        #line 1734 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox Stiftelse_ATT_aterfa_betalaNY;
        
        #line default
        #line hidden
        
        
        #line 1738 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Stiftelse_AutoNY;
        
        #line default
        #line hidden
        
        
        #line 1741 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton Stiftelse_ManuelltNY;
        
        #line default
        #line hidden
        
        
        #line 1744 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_TransferNY;
        
        #line default
        #line hidden
        
        
        #line 1748 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_Utlandsk_skattNY;
        
        #line default
        #line hidden
        
        
        #line 1752 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox StiftelseNY_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 1755 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Stiftelse_DebiteringsforteckningNY;
        
        #line default
        #line hidden
        
        
        #line 1758 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock StiftelseNYGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 1768 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox StiftelseNYChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 1803 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RichTextBox StiftelseNY_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 1807 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox StiftelseNY_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 1813 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem HB_Item;
        
        #line default
        #line hidden
        
        
        #line 1819 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_Header;
        
        #line default
        #line hidden
        
        
        #line 1988 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas HB_Canvas;
        
        #line default
        #line hidden
        
        
        #line 2017 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_skriv_ut;
        
        #line default
        #line hidden
        
        
        #line 2067 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_Overskjutande_KvarSkatt;
        
        #line default
        #line hidden
        
        
        #line 2094 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_RantaBlock;
        
        #line default
        #line hidden
        
        
        #line 2110 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_AttFa_AttBetalaBlock;
        
        #line default
        #line hidden
        
        
        #line 2129 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Loneskatt;
        
        #line default
        #line hidden
        
        
        #line 2133 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Avkastningsskatt;
        
        #line default
        #line hidden
        
        
        #line 2137 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Fastighetsskatt;
        
        #line default
        #line hidden
        
        
        #line 2141 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Summa_skatter;
        
        #line default
        #line hidden
        
        
        #line 2145 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Skatteavdrag;
        
        #line default
        #line hidden
        
        
        #line 2149 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Kompletteringsbetalning;
        
        #line default
        #line hidden
        
        
        #line 2153 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Forseningsavgift;
        
        #line default
        #line hidden
        
        
        #line 2160 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_overskjutandeskatt;
        
        #line default
        #line hidden
        
        
        #line 2164 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Ranta;
        
        #line default
        #line hidden
        
        
        #line 2171 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_ATT_fa_betala;
        
        #line default
        #line hidden
        
        
        #line 2175 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton HB_Auto;
        
        #line default
        #line hidden
        
        
        #line 2178 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton HB_Manuellt;
        
        #line default
        #line hidden
        
        
        #line 2181 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_Transfer;
        
        #line default
        #line hidden
        
        
        #line 2185 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_Utlandsk_skatt;
        
        #line default
        #line hidden
        
        
        #line 2189 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox HB_Visa_pa_utskrift;
        
        #line default
        #line hidden
        
        
        #line 2193 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_Debiteringsforteckning;
        
        #line default
        #line hidden
        
        
        #line 2210 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Kommentarer;
        
        #line default
        #line hidden
        
        
        #line 2213 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HBGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 2230 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox HBChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 2238 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox HB_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 2244 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TabItem HB_ItemNY;
        
        #line default
        #line hidden
        
        
        #line 2250 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_HeaderNY;
        
        #line default
        #line hidden
        
        
        #line 2282 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Canvas HB_CanvasNY;
        
        #line default
        #line hidden
        
        
        #line 2313 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_skriv_utNY;
        
        #line default
        #line hidden
        
        
        #line 2388 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_Overskjutande_KvarSkattNY;
        
        #line default
        #line hidden
        
        
        #line 2415 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_RantaBlockNY;
        
        #line default
        #line hidden
        
        
        #line 2431 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HB_AttFa_AttBetalaBlockNY;
        
        #line default
        #line hidden
        
        
        #line 2450 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_LoneskattNY;
        
        #line default
        #line hidden
        
        
        #line 2454 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_AvkastningsskattNY;
        
        #line default
        #line hidden
        
        
        #line 2458 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_FastighetsskattNY;
        
        #line default
        #line hidden
        
        
        #line 2462 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_Summa_skatterNY;
        
        #line default
        #line hidden
        
        
        #line 2466 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_SkatteavdragNY;
        
        #line default
        #line hidden
        
        
        #line 2470 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_KompletteringsbetalningNY;
        
        #line default
        #line hidden
        
        
        #line 2474 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_ForseningsavgiftNY;
        
        #line default
        #line hidden
        
        
        #line 2481 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_overskjutandeskattNY;
        
        #line default
        #line hidden
        
        
        #line 2485 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_RantaNY;
        
        #line default
        #line hidden
        
        
        #line 2492 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_ATT_fa_betalaNY;
        
        #line default
        #line hidden
        
        
        #line 2496 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton HB_AutoNY;
        
        #line default
        #line hidden
        
        
        #line 2499 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.RadioButton HB_ManuelltNY;
        
        #line default
        #line hidden
        
        
        #line 2502 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_TransferNY;
        
        #line default
        #line hidden
        
        
        #line 2506 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_Utlandsk_skattNY;
        
        #line default
        #line hidden
        
        
        #line 2510 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox HB_Visa_pa_utskriftNY;
        
        #line default
        #line hidden
        
        
        #line 2514 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button HB_DebiteringsforteckningNY;
        
        #line default
        #line hidden
        
        
        #line 2531 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBox HB_KommentarerNY;
        
        #line default
        #line hidden
        
        
        #line 2534 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.TextBlock HBNYGetFromPreliminarText;
        
        #line default
        #line hidden
        
        
        #line 2551 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.ComboBox HBNYChooseBilaga;
        
        #line default
        #line hidden
        
        
        #line 2559 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.CheckBox HBNY_forhandsgranska;
        
        #line default
        #line hidden
        
        
        #line 2569 "..\..\..\XAML\Skatteberakning.xaml"
        internal System.Windows.Controls.Button Ok_Button;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/skatteberakningInkomstskatt2013;component/xaml/skatteberakning.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\XAML\Skatteberakning.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SkatteberakningDialog = ((SkatteberakningMain.Skatteberakning)(target));
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.Loaded += new System.Windows.RoutedEventHandler(this.WindowLoaded);
            
            #line default
            #line hidden
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.Initialized += new System.EventHandler(this.WindowInitialized);
            
            #line default
            #line hidden
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.Unloaded += new System.Windows.RoutedEventHandler(this.SkatteberakningDialog_Unloaded);
            
            #line default
            #line hidden
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.Closed += new System.EventHandler(this.WindowClosed);
            
            #line default
            #line hidden
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.Closing += new System.ComponentModel.CancelEventHandler(this.SkatteberakningDialog_Closing);
            
            #line default
            #line hidden
            
            #line 9 "..\..\..\XAML\Skatteberakning.xaml"
            this.SkatteberakningDialog.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.AppKeyDown);
            
            #line default
            #line hidden
            return;
            case 2:
            this.tabControl = ((System.Windows.Controls.TabControl)(target));
            return;
            case 3:
            this.Fysiker = ((System.Windows.Controls.TabItem)(target));
            
            #line 193 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 4:
            this.Fysiker_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.Fysiker_Canvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 6:
            this.Fysiker_Utskrift_kund = ((System.Windows.Controls.Button)(target));
            
            #line 235 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Utskrift_kund.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 7:
            this.Fysiker_Utskrift_Komplett = ((System.Windows.Controls.Button)(target));
            
            #line 242 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Utskrift_Komplett.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 8:
            this.Fysiker_Debiteringsforteckning = ((System.Windows.Controls.Button)(target));
            
            #line 250 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Debiteringsforteckning.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            
            #line 263 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.KommunalskattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 275 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.StatligSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            
            #line 288 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.KapitalSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            
            #line 305 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.EgenavgifterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            
            #line 310 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.LoneskattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            
            #line 315 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.ExpansionsfondINK1_Click);
            
            #line default
            #line hidden
            return;
            case 15:
            
            #line 321 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            
            #line 325 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 17:
            
            #line 329 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            
            #line 334 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.PensionsavgiftINK1_Click);
            
            #line default
            #line hidden
            return;
            case 19:
            
            #line 338 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.SkattereduktionerINK1_Click);
            
            #line default
            #line hidden
            return;
            case 20:
            this.FYSIKER_PRELIMINAR_HL = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 358 "..\..\..\XAML\Skatteberakning.xaml"
            this.FYSIKER_PRELIMINAR_HL.Click += new System.Windows.RoutedEventHandler(this.SkatteavdragINK1_Click);
            
            #line default
            #line hidden
            return;
            case 21:
            
            #line 375 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 22:
            this.Fysiker_Overskjutande_kvarstaende_skattBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 23:
            
            #line 296 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 24:
            this.Fysiker_AttFa_AttBetalaBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 25:
            this.Fysiker_Kommunalskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 26:
            this.Fysiker_Statlig_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 27:
            this.Fysiker_Kapital_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.Fysiker_Egenavgifter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 29:
            this.Fysiker_Loneskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 30:
            this.Fysiker_Expansionsfond = ((System.Windows.Controls.TextBox)(target));
            return;
            case 31:
            this.Fysiker_Fatstighetsavgift = ((System.Windows.Controls.TextBox)(target));
            return;
            case 32:
            this.Fysiker_Avkastningskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 33:
            this.Fysiker_Moms = ((System.Windows.Controls.TextBox)(target));
            return;
            case 34:
            this.Fysiker_Pensionsavgift = ((System.Windows.Controls.TextBox)(target));
            return;
            case 35:
            this.Fysiker_Summa_Skatter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 36:
            this.Fysiker_Skattereduktioner = ((System.Windows.Controls.TextBox)(target));
            return;
            case 37:
            this.Fysiker_Slutlig_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 38:
            this.Fysiker_Prelskattereduktion = ((System.Windows.Controls.TextBox)(target));
            return;
            case 39:
            this.Fysiker_Skatteavdrag = ((System.Windows.Controls.TextBox)(target));
            return;
            case 40:
            this.Fysiker_Kompletteringsbetalning = ((System.Windows.Controls.TextBox)(target));
            return;
            case 41:
            this.Fysiker_Forseningsavgift = ((System.Windows.Controls.TextBox)(target));
            
            #line 384 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Forseningsavgift.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 384 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Forseningsavgift.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 42:
            this.Fysiker_Overskjutande_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 43:
            this.Fysiker_Ranta = ((System.Windows.Controls.TextBox)(target));
            
            #line 394 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Ranta.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 394 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Ranta.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 44:
            this.Fysiker_ATT_aterfa_betala = ((System.Windows.Controls.TextBox)(target));
            return;
            case 45:
            this.Fysiker_Auto = ((System.Windows.Controls.RadioButton)(target));
            
            #line 405 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Auto.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 46:
            this.Fysiker_Manuellt = ((System.Windows.Controls.RadioButton)(target));
            
            #line 408 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Manuellt.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 47:
            this.Fysiker_Transfer = ((System.Windows.Controls.Button)(target));
            
            #line 411 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Transfer.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 48:
            this.Fysiker_Inkomster = ((System.Windows.Controls.Button)(target));
            
            #line 421 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Inkomster.Click += new System.Windows.RoutedEventHandler(this.InkomsterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 49:
            this.Fysiker_Grundavdrag = ((System.Windows.Controls.Button)(target));
            
            #line 426 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Grundavdrag.Click += new System.Windows.RoutedEventHandler(this.GrundavdragINK1_Click);
            
            #line default
            #line hidden
            return;
            case 50:
            this.Fysiker_Basuppgifter = ((System.Windows.Controls.Button)(target));
            
            #line 431 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Basuppgifter.Click += new System.Windows.RoutedEventHandler(this.BasuppgifterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 51:
            this.Fysiker_Utlandsk_skatt = ((System.Windows.Controls.Button)(target));
            
            #line 436 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Utlandsk_skatt.Click += new System.Windows.RoutedEventHandler(this.UtlandskSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 52:
            this.Fysiker_Ackumulerad_inkomst = ((System.Windows.Controls.Button)(target));
            
            #line 440 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Ackumulerad_inkomst.Click += new System.Windows.RoutedEventHandler(this.AckumuleradInkomst_Click);
            
            #line default
            #line hidden
            return;
            case 53:
            this.Fysiker_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 442 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 54:
            this.FysikerGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 55:
            this.FysikerChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 455 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 56:
            this.Fysiker_Kommentarer = ((System.Windows.Controls.TextBox)(target));
            
            #line 483 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 57:
            this.Fysiker_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 485 "..\..\..\XAML\Skatteberakning.xaml"
            this.Fysiker_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 58:
            this.FysikerNY = ((System.Windows.Controls.TabItem)(target));
            
            #line 490 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 59:
            this.FysikerNY_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 60:
            this.FysikerNY_Canvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 61:
            this.FysikerNY_Utskrift_kund = ((System.Windows.Controls.Button)(target));
            
            #line 532 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Utskrift_kund.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 62:
            this.FysikerNY_Utskrift_Komplett = ((System.Windows.Controls.Button)(target));
            
            #line 539 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Utskrift_Komplett.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 63:
            
            #line 550 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.KommunalskattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 64:
            
            #line 556 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.StatligSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 65:
            
            #line 562 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.KapitalSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 66:
            
            #line 567 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.EgenavgifterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 67:
            
            #line 571 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.LoneskattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 68:
            
            #line 575 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.ExpansionsfondINK1_Click);
            
            #line default
            #line hidden
            return;
            case 69:
            
            #line 580 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 70:
            
            #line 584 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 71:
            
            #line 587 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 72:
            
            #line 592 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.PensionsavgiftINK1_Click);
            
            #line default
            #line hidden
            return;
            case 73:
            
            #line 595 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.SkattereduktionerINK1_Click);
            
            #line default
            #line hidden
            return;
            case 74:
            this.FYSIKERNY_PRELIMINAR_HL = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 612 "..\..\..\XAML\Skatteberakning.xaml"
            this.FYSIKERNY_PRELIMINAR_HL.Click += new System.Windows.RoutedEventHandler(this.SkatteavdragINK1_Click);
            
            #line default
            #line hidden
            return;
            case 75:
            
            #line 629 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 76:
            this.FysikerNY_Overskjutande_kvarstaende_skattBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 77:
            
            #line 549 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 78:
            this.FysikerNY_AttFa_AttBetalaBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 79:
            this.FysikerNY_Kommunalskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 80:
            this.FysikerNY_Statlig_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 81:
            this.FysikerNY_Kapital_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 82:
            this.FysikerNY_Egenavgifter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 83:
            this.FysikerNY_Loneskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 84:
            this.FysikerNY_Expansionsfond = ((System.Windows.Controls.TextBox)(target));
            return;
            case 85:
            this.FysikerNY_Fatstighetsavgift = ((System.Windows.Controls.TextBox)(target));
            return;
            case 86:
            this.FysikerNY_Avkastningskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 87:
            this.FysikerNY_Moms = ((System.Windows.Controls.TextBox)(target));
            return;
            case 88:
            this.FysikerNY_Pensionsavgift = ((System.Windows.Controls.TextBox)(target));
            return;
            case 89:
            this.FysikerNY_Summa_Skatter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 90:
            this.FysikerNY_Skattereduktioner = ((System.Windows.Controls.TextBox)(target));
            return;
            case 91:
            this.FysikerNY_Slutlig_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 92:
            this.FysikerNY_Prelskattereduktion = ((System.Windows.Controls.TextBox)(target));
            return;
            case 93:
            this.FysikerNY_Skatteavdrag = ((System.Windows.Controls.TextBox)(target));
            return;
            case 94:
            this.FysikerNY_Kompletteringsbetalning = ((System.Windows.Controls.TextBox)(target));
            return;
            case 95:
            this.FysikerNY_Forseningsavgift = ((System.Windows.Controls.TextBox)(target));
            
            #line 638 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Forseningsavgift.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 638 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Forseningsavgift.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 96:
            this.FysikerNY_Overskjutande_skatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 97:
            this.FysikerNY_Ranta = ((System.Windows.Controls.TextBox)(target));
            
            #line 648 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Ranta.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 648 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Ranta.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 98:
            this.FysikerNY_ATT_aterfa_betala = ((System.Windows.Controls.TextBox)(target));
            return;
            case 99:
            this.FysikerNY_Auto = ((System.Windows.Controls.RadioButton)(target));
            
            #line 706 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Auto.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 100:
            this.FysikerNY_Manuellt = ((System.Windows.Controls.RadioButton)(target));
            
            #line 709 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Manuellt.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 101:
            this.FysikerNY_Transfer = ((System.Windows.Controls.Button)(target));
            
            #line 712 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Transfer.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 102:
            this.FysikerNY_Inkomster = ((System.Windows.Controls.Button)(target));
            
            #line 722 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Inkomster.Click += new System.Windows.RoutedEventHandler(this.InkomsterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 103:
            this.FysikerNY_Grundavdrag = ((System.Windows.Controls.Button)(target));
            
            #line 726 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Grundavdrag.Click += new System.Windows.RoutedEventHandler(this.GrundavdragNYINK1_Click);
            
            #line default
            #line hidden
            return;
            case 104:
            this.FysikerNY_Basuppgifter = ((System.Windows.Controls.Button)(target));
            
            #line 731 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Basuppgifter.Click += new System.Windows.RoutedEventHandler(this.BasuppgifterINK1_Click);
            
            #line default
            #line hidden
            return;
            case 105:
            this.FysikerNY_Utlandsk_skatt = ((System.Windows.Controls.Button)(target));
            
            #line 736 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Utlandsk_skatt.Click += new System.Windows.RoutedEventHandler(this.UtlandskSkattINK1_Click);
            
            #line default
            #line hidden
            return;
            case 106:
            this.FysikerNY_Ackumulerad_inkomst = ((System.Windows.Controls.Button)(target));
            
            #line 740 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Ackumulerad_inkomst.Click += new System.Windows.RoutedEventHandler(this.AckumuleradInkomst_Click);
            
            #line default
            #line hidden
            return;
            case 107:
            this.FysikerNY_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 743 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 108:
            this.FysikerNYGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 109:
            this.FysikerNYChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 748 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNYChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 110:
            this.FysikerNY_Debiteringsforteckning = ((System.Windows.Controls.Button)(target));
            
            #line 759 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Debiteringsforteckning.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 111:
            this.FysikerNY_Kommentarer = ((System.Windows.Controls.TextBox)(target));
            
            #line 780 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 112:
            this.FysikerNY_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 783 "..\..\..\XAML\Skatteberakning.xaml"
            this.FysikerNY_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 113:
            this.Aktiebolag = ((System.Windows.Controls.TabItem)(target));
            
            #line 791 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 114:
            this.Aktiebloag_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 115:
            this.AktieBolag = ((System.Windows.Controls.Canvas)(target));
            return;
            case 116:
            this.Aktiebolag_skriv_ut = ((System.Windows.Controls.Button)(target));
            
            #line 830 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_skriv_ut.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 117:
            
            #line 841 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Inkmstskatt_Click);
            
            #line default
            #line hidden
            return;
            case 118:
            
            #line 845 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 119:
            
            #line 849 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 120:
            
            #line 853 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 121:
            
            #line 857 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 122:
            this.PRELIMINARSKATT_HYPERLINK = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 866 "..\..\..\XAML\Skatteberakning.xaml"
            this.PRELIMINARSKATT_HYPERLINK.Click += new System.Windows.RoutedEventHandler(this.PreliminarSkatt_Click);
            
            #line default
            #line hidden
            return;
            case 123:
            
            #line 870 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 124:
            this.Overskjutande_KvarSkatt = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 125:
            
            #line 886 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 126:
            this.AttFa_AttBetalaBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 127:
            this.Aktiebolag_Bolagsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 128:
            this.Aktiebolag_Loneskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 129:
            this.Aktiebolag_Avkastningsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 130:
            this.Aktiebolag_Moms = ((System.Windows.Controls.TextBox)(target));
            return;
            case 131:
            this.Aktiebolag_Fastighetsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 132:
            this.Aktiebolag_Summa_skatter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 133:
            this.Aktiebolag_Skatteavdrag = ((System.Windows.Controls.TextBox)(target));
            
            #line 934 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Skatteavdrag.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 934 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Skatteavdrag.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 134:
            this.Aktiebolag_Kompletteringsbetalning = ((System.Windows.Controls.TextBox)(target));
            return;
            case 135:
            this.Aktiebolag_Forseningsavgift = ((System.Windows.Controls.TextBox)(target));
            
            #line 943 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Forseningsavgift.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 943 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Forseningsavgift.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 136:
            this.Aktiebolag_overskjutandeskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 137:
            this.Aktiebolag_Ranta = ((System.Windows.Controls.TextBox)(target));
            
            #line 953 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Ranta.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 953 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Ranta.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 138:
            this.Aktiebolag_ATT_fa_betala = ((System.Windows.Controls.TextBox)(target));
            return;
            case 139:
            this.Aktiebolag_Auto = ((System.Windows.Controls.RadioButton)(target));
            
            #line 962 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Auto.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 140:
            this.Aktiebolag_Manuellt = ((System.Windows.Controls.RadioButton)(target));
            
            #line 965 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Manuellt.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 141:
            this.Aktiebolag_Transfer = ((System.Windows.Controls.Button)(target));
            
            #line 968 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Transfer.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 142:
            this.Aktiebolag_Utlandsk_skatt = ((System.Windows.Controls.Button)(target));
            
            #line 974 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Utlandsk_skatt.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 143:
            this.Aktiebolag_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 976 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 144:
            this.Aktiebolag_Debiteringsforteckning = ((System.Windows.Controls.Button)(target));
            
            #line 981 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Debiteringsforteckning.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 145:
            this.ABGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 146:
            this.ABChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 1003 "..\..\..\XAML\Skatteberakning.xaml"
            this.ABChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 147:
            this.Aktiebolag_Kommentarer = ((System.Windows.Controls.RichTextBox)(target));
            
            #line 1030 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.Kommentarer_LostFocus);
            
            #line default
            #line hidden
            return;
            case 148:
            this.AB_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1033 "..\..\..\XAML\Skatteberakning.xaml"
            this.AB_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 149:
            this.AktieBolag_NY = ((System.Windows.Controls.TabItem)(target));
            
            #line 1041 "..\..\..\XAML\Skatteberakning.xaml"
            this.AktieBolag_NY.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 150:
            this.AktiebolagNY_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 151:
            this.AktieBolagNY = ((System.Windows.Controls.Canvas)(target));
            return;
            case 152:
            this.Aktiebolag_skriv_utNY = ((System.Windows.Controls.Button)(target));
            
            #line 1081 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_skriv_utNY.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 153:
            
            #line 1092 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Inkmstskatt_Click);
            
            #line default
            #line hidden
            return;
            case 154:
            
            #line 1096 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 155:
            
            #line 1100 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 156:
            
            #line 1104 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 157:
            
            #line 1108 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 158:
            
            #line 1121 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 159:
            this.Overskjutande_KvarSkattNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 160:
            
            #line 1137 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 161:
            this.AttFa_AttBetalaBlockNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 162:
            this.Aktiebolag_BolagsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 163:
            this.Aktiebolag_LoneskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 164:
            this.Aktiebolag_AvkastningsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 165:
            this.Aktiebolag_MomsNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 166:
            this.Aktiebolag_FastighetsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 167:
            this.Aktiebolag_Summa_skatterNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 168:
            this.Aktiebolag_SkatteavdragNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1185 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_SkatteavdragNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1185 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_SkatteavdragNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 169:
            this.Aktiebolag_KompletteringbetalningNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 170:
            this.Aktiebolag_ForseningsavgiftNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1194 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_ForseningsavgiftNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1194 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_ForseningsavgiftNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 171:
            this.Aktiebolag_OverskjutandeskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 172:
            this.Aktiebolag_RantaNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1204 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_RantaNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1204 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_RantaNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 173:
            this.Aktiebolag_ATT_aterfa_betalaNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 174:
            this.Aktiebolag_AutoNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1213 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_AutoNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 175:
            this.Aktiebolag_ManuelltNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1216 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_ManuelltNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 176:
            this.Aktiebolag_TransferNY = ((System.Windows.Controls.Button)(target));
            
            #line 1219 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_TransferNY.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 177:
            this.Aktiebolag_Utlandsk_skattNY = ((System.Windows.Controls.Button)(target));
            
            #line 1225 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_Utlandsk_skattNY.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 178:
            this.AktiebolagNY_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1227 "..\..\..\XAML\Skatteberakning.xaml"
            this.AktiebolagNY_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 179:
            this.Aktiebolag_DebiteringsforteckningNY = ((System.Windows.Controls.Button)(target));
            
            #line 1232 "..\..\..\XAML\Skatteberakning.xaml"
            this.Aktiebolag_DebiteringsforteckningNY.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 180:
            this.ABNYGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 181:
            this.ABNYChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 1253 "..\..\..\XAML\Skatteberakning.xaml"
            this.ABNYChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 182:
            this.AktiebolagNY_Kommentarer = ((System.Windows.Controls.RichTextBox)(target));
            
            #line 1280 "..\..\..\XAML\Skatteberakning.xaml"
            this.AktiebolagNY_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.Kommentarer_LostFocus);
            
            #line default
            #line hidden
            
            #line 1280 "..\..\..\XAML\Skatteberakning.xaml"
            this.AktiebolagNY_Kommentarer.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            return;
            case 183:
            this.AktiebolagNY_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1283 "..\..\..\XAML\Skatteberakning.xaml"
            this.AktiebolagNY_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 184:
            this.SS = ((System.Windows.Controls.TabItem)(target));
            
            #line 1291 "..\..\..\XAML\Skatteberakning.xaml"
            this.SS.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 185:
            this.Stiftelse_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 186:
            this.Stiftelse = ((System.Windows.Controls.Canvas)(target));
            return;
            case 187:
            this.Stiftelse_skriv_ut = ((System.Windows.Controls.Button)(target));
            
            #line 1329 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_skriv_ut.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 188:
            this.Stiftelse_IdeelForening = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1339 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_IdeelForening.Click += new System.Windows.RoutedEventHandler(this.IdeelForening);
            
            #line default
            #line hidden
            return;
            case 189:
            
            #line 1350 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Inkmstskatt_Click);
            
            #line default
            #line hidden
            return;
            case 190:
            
            #line 1354 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 191:
            
            #line 1358 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 192:
            
            #line 1362 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 193:
            
            #line 1366 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 194:
            this.PRELIMINARSKATT_HYPERLINK_SS = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 1374 "..\..\..\XAML\Skatteberakning.xaml"
            this.PRELIMINARSKATT_HYPERLINK_SS.Click += new System.Windows.RoutedEventHandler(this.PreliminarSkatt_Click);
            
            #line default
            #line hidden
            return;
            case 195:
            
            #line 1378 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 196:
            this.Overskjutande_KvarSkattSS = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 197:
            this.RANTA_HYPERLINK_SS = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 1394 "..\..\..\XAML\Skatteberakning.xaml"
            this.RANTA_HYPERLINK_SS.Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 198:
            this.AttFa_AttBetalaBlockSS = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 199:
            this.Stiftelse_Bolagsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 200:
            this.Stiftelse_Loneskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 201:
            this.Stiftelse_Avkastningsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 202:
            this.Stiftelse_Moms = ((System.Windows.Controls.TextBox)(target));
            return;
            case 203:
            this.Stiftelse_Fastighetsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 204:
            this.Stiftelse_Summa_skatter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 205:
            this.Stiftelse_Skatteavdrag = ((System.Windows.Controls.TextBox)(target));
            
            #line 1451 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Skatteavdrag.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1451 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Skatteavdrag.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 206:
            this.Stiftelse_Kompletteringsbetalning = ((System.Windows.Controls.TextBox)(target));
            return;
            case 207:
            this.Stiftelse_Forseningsavgift = ((System.Windows.Controls.TextBox)(target));
            
            #line 1460 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Forseningsavgift.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1460 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Forseningsavgift.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 208:
            this.Stiftelse_overskjutandeskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 209:
            this.Stiftelse_Ranta = ((System.Windows.Controls.TextBox)(target));
            
            #line 1470 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Ranta.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1470 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Ranta.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 210:
            this.Stiftelse_ATT_fa_betala = ((System.Windows.Controls.TextBox)(target));
            return;
            case 211:
            this.Stiftelse_Auto = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1479 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Auto.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 212:
            this.Stiftelse_Manuellt = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1482 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Manuellt.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 213:
            this.Stiftelse_Transfer = ((System.Windows.Controls.Button)(target));
            
            #line 1485 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Transfer.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 214:
            this.Stiftelse_Utlandsk_skatt = ((System.Windows.Controls.Button)(target));
            
            #line 1489 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Utlandsk_skatt.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 215:
            this.Stiftelse_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1491 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 216:
            this.Stiftelse_Debiteringsforteckning = ((System.Windows.Controls.Button)(target));
            
            #line 1496 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Debiteringsforteckning.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 217:
            this.StiftelseGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 218:
            this.StiftelseChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 1517 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 219:
            this.Stiftelse_Kommentarer = ((System.Windows.Controls.RichTextBox)(target));
            
            #line 1541 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.Kommentarer_LostFocus);
            
            #line default
            #line hidden
            return;
            case 220:
            this.Stiftelse_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1544 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 221:
            this.Stiftelse_NY = ((System.Windows.Controls.TabItem)(target));
            
            #line 1552 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_NY.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 222:
            this.StiftelseNY_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 223:
            this.StiftelseNY = ((System.Windows.Controls.Canvas)(target));
            return;
            case 224:
            this.Stiftelse_skriv_utNY = ((System.Windows.Controls.Button)(target));
            
            #line 1590 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_skriv_utNY.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 225:
            this.Stiftelse_IdeelForeningNY = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1600 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_IdeelForeningNY.Click += new System.Windows.RoutedEventHandler(this.IdeelForening);
            
            #line default
            #line hidden
            return;
            case 226:
            
            #line 1611 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Inkmstskatt_Click);
            
            #line default
            #line hidden
            return;
            case 227:
            
            #line 1615 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 228:
            
            #line 1619 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 229:
            
            #line 1623 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Moms_Click);
            
            #line default
            #line hidden
            return;
            case 230:
            
            #line 1627 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 231:
            
            #line 1641 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 232:
            this.Overskjutande_KvarSkattNYSS = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 233:
            
            #line 1657 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 234:
            this.AttFa_AttBetalaBlockNYSS = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 235:
            this.Stiftelse_BolagsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 236:
            this.Stiftelse_LoneskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 237:
            this.Stiftelse_AvkastningsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 238:
            this.Stiftelse_MomsNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 239:
            this.Stiftelse_FastighetsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 240:
            this.Stiftelse_Summa_skatterNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 241:
            this.Stiftelse_SkatteavdragNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1709 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_SkatteavdragNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1709 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_SkatteavdragNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 242:
            this.Stiftelse_KompletteringbetalningNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 243:
            this.Stiftelse_ForseningsavgiftNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1718 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_ForseningsavgiftNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1718 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_ForseningsavgiftNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 244:
            this.Stiftelse_OverskjutandeskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 245:
            this.Stiftelse_RantaNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 1728 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_RantaNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 1728 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_RantaNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 246:
            this.Stiftelse_ATT_aterfa_betalaNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 247:
            this.Stiftelse_AutoNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1737 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_AutoNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 248:
            this.Stiftelse_ManuelltNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1740 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_ManuelltNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 249:
            this.Stiftelse_TransferNY = ((System.Windows.Controls.Button)(target));
            
            #line 1743 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_TransferNY.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 250:
            this.Stiftelse_Utlandsk_skattNY = ((System.Windows.Controls.Button)(target));
            
            #line 1749 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_Utlandsk_skattNY.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 251:
            this.StiftelseNY_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1751 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseNY_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 252:
            this.Stiftelse_DebiteringsforteckningNY = ((System.Windows.Controls.Button)(target));
            
            #line 1756 "..\..\..\XAML\Skatteberakning.xaml"
            this.Stiftelse_DebiteringsforteckningNY.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 253:
            this.StiftelseNYGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 254:
            this.StiftelseNYChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 1777 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseNYChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 255:
            this.StiftelseNY_Kommentarer = ((System.Windows.Controls.RichTextBox)(target));
            
            #line 1802 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseNY_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.Kommentarer_LostFocus);
            
            #line default
            #line hidden
            
            #line 1802 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseNY_Kommentarer.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            return;
            case 256:
            this.StiftelseNY_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1805 "..\..\..\XAML\Skatteberakning.xaml"
            this.StiftelseNY_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 257:
            this.HB_Item = ((System.Windows.Controls.TabItem)(target));
            
            #line 1813 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Item.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 258:
            this.HB_Header = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 259:
            this.HB_Canvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 260:
            this.HB_skriv_ut = ((System.Windows.Controls.Button)(target));
            
            #line 2017 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_skriv_ut.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 261:
            
            #line 2029 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 262:
            
            #line 2043 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 263:
            
            #line 2056 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 264:
            this.HBPRELIMINAR_HL = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 2079 "..\..\..\XAML\Skatteberakning.xaml"
            this.HBPRELIMINAR_HL.Click += new System.Windows.RoutedEventHandler(this.PreliminarSkatt_Click);
            
            #line default
            #line hidden
            return;
            case 265:
            
            #line 2098 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 266:
            this.HB_Overskjutande_KvarSkatt = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 267:
            this.HB_RantaBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 268:
            
            #line 2101 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 269:
            this.HB_AttFa_AttBetalaBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 270:
            this.HB_Loneskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 271:
            this.HB_Avkastningsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 272:
            this.HB_Fastighetsskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 273:
            this.HB_Summa_skatter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 274:
            this.HB_Skatteavdrag = ((System.Windows.Controls.TextBox)(target));
            
            #line 2153 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Skatteavdrag.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2153 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Skatteavdrag.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 275:
            this.HB_Kompletteringsbetalning = ((System.Windows.Controls.TextBox)(target));
            return;
            case 276:
            this.HB_Forseningsavgift = ((System.Windows.Controls.TextBox)(target));
            
            #line 2154 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Forseningsavgift.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2154 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Forseningsavgift.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 277:
            this.HB_overskjutandeskatt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 278:
            this.HB_Ranta = ((System.Windows.Controls.TextBox)(target));
            
            #line 2164 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Ranta.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2164 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Ranta.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 279:
            this.HB_ATT_fa_betala = ((System.Windows.Controls.TextBox)(target));
            return;
            case 280:
            this.HB_Auto = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2175 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Auto.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 281:
            this.HB_Manuellt = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2178 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Manuellt.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 282:
            this.HB_Transfer = ((System.Windows.Controls.Button)(target));
            
            #line 2181 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Transfer.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 283:
            this.HB_Utlandsk_skatt = ((System.Windows.Controls.Button)(target));
            
            #line 2187 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Utlandsk_skatt.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 284:
            this.HB_Visa_pa_utskrift = ((System.Windows.Controls.CheckBox)(target));
            
            #line 2189 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Visa_pa_utskrift.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 285:
            this.HB_Debiteringsforteckning = ((System.Windows.Controls.Button)(target));
            
            #line 2194 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Debiteringsforteckning.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 286:
            this.HB_Kommentarer = ((System.Windows.Controls.TextBox)(target));
            
            #line 2212 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Kommentarer.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 287:
            this.HBGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 288:
            this.HBChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 2230 "..\..\..\XAML\Skatteberakning.xaml"
            this.HBChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 289:
            this.HB_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 2238 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 290:
            this.HB_ItemNY = ((System.Windows.Controls.TabItem)(target));
            
            #line 2244 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_ItemNY.GotFocus += new System.Windows.RoutedEventHandler(this.TabItem_Focus);
            
            #line default
            #line hidden
            return;
            case 291:
            this.HB_HeaderNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 292:
            this.HB_CanvasNY = ((System.Windows.Controls.Canvas)(target));
            return;
            case 293:
            this.HB_skriv_utNY = ((System.Windows.Controls.Button)(target));
            
            #line 2313 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_skriv_utNY.Click += new System.Windows.RoutedEventHandler(this.Print_Clicked);
            
            #line default
            #line hidden
            return;
            case 294:
            
            #line 2325 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Loneskatt_Click);
            
            #line default
            #line hidden
            return;
            case 295:
            
            #line 2339 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Avkastningsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 296:
            
            #line 2352 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Fastighetsskatt_Click);
            
            #line default
            #line hidden
            return;
            case 297:
            this.HBPRELIMINAR_HLNY = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 2374 "..\..\..\XAML\Skatteberakning.xaml"
            this.HBPRELIMINAR_HLNY.Click += new System.Windows.RoutedEventHandler(this.PreliminarSkatt_Click);
            
            #line default
            #line hidden
            return;
            case 298:
            
            #line 2394 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Komp_Clicked);
            
            #line default
            #line hidden
            return;
            case 299:
            this.HB_Overskjutande_KvarSkattNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 300:
            this.HB_RantaBlockNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 301:
            
            #line 2397 "..\..\..\XAML\Skatteberakning.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.Ranta_Click);
            
            #line default
            #line hidden
            return;
            case 302:
            this.HB_AttFa_AttBetalaBlockNY = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 303:
            this.HB_LoneskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 304:
            this.HB_AvkastningsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 305:
            this.HB_FastighetsskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 306:
            this.HB_Summa_skatterNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 307:
            this.HB_SkatteavdragNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 2449 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_SkatteavdragNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2449 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_SkatteavdragNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 308:
            this.HB_KompletteringsbetalningNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 309:
            this.HB_ForseningsavgiftNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 2450 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_ForseningsavgiftNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2450 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_ForseningsavgiftNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 310:
            this.HB_overskjutandeskattNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 311:
            this.HB_RantaNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 2460 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_RantaNY.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
            
            #line default
            #line hidden
            
            #line 2460 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_RantaNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 312:
            this.HB_ATT_fa_betalaNY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 313:
            this.HB_AutoNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2471 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_AutoNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 314:
            this.HB_ManuelltNY = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2474 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_ManuelltNY.Click += new System.Windows.RoutedEventHandler(this.RadionButton_Clicked);
            
            #line default
            #line hidden
            return;
            case 315:
            this.HB_TransferNY = ((System.Windows.Controls.Button)(target));
            
            #line 2477 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_TransferNY.Click += new System.Windows.RoutedEventHandler(this.TransferValues);
            
            #line default
            #line hidden
            return;
            case 316:
            this.HB_Utlandsk_skattNY = ((System.Windows.Controls.Button)(target));
            
            #line 2483 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Utlandsk_skattNY.Click += new System.Windows.RoutedEventHandler(this.Utlandsk_skatt_Click);
            
            #line default
            #line hidden
            return;
            case 317:
            this.HB_Visa_pa_utskriftNY = ((System.Windows.Controls.CheckBox)(target));
            
            #line 2485 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_Visa_pa_utskriftNY.Click += new System.Windows.RoutedEventHandler(this.CheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 318:
            this.HB_DebiteringsforteckningNY = ((System.Windows.Controls.Button)(target));
            
            #line 2490 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_DebiteringsforteckningNY.Click += new System.Windows.RoutedEventHandler(this.Debiteringsforteckning_Click);
            
            #line default
            #line hidden
            return;
            case 319:
            this.HB_KommentarerNY = ((System.Windows.Controls.TextBox)(target));
            
            #line 2508 "..\..\..\XAML\Skatteberakning.xaml"
            this.HB_KommentarerNY.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 320:
            this.HBNYGetFromPreliminarText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 321:
            this.HBNYChooseBilaga = ((System.Windows.Controls.ComboBox)(target));
            
            #line 2527 "..\..\..\XAML\Skatteberakning.xaml"
            this.HBNYChooseBilaga.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Combobox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 322:
            this.HBNY_forhandsgranska = ((System.Windows.Controls.CheckBox)(target));
            
            #line 2555 "..\..\..\XAML\Skatteberakning.xaml"
            this.HBNY_forhandsgranska.Click += new System.Windows.RoutedEventHandler(this.Forhandsgranska_Click);
            
            #line default
            #line hidden
            return;
            case 323:
            this.Ok_Button = ((System.Windows.Controls.Button)(target));
            
            #line 2566 "..\..\..\XAML\Skatteberakning.xaml"
            this.Ok_Button.Click += new System.Windows.RoutedEventHandler(this.Ok);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
