/*
 * Drives the main window and the ODB++ job queries of ClsRvConverter against the job folder in the
 * test data, or against a .tgz of it packed by Data.Tgz. The window tests invoke the form's
 * private click handlers through reflection, and Dialogs.Answer closes message boxes and answers
 * file and folder dialogs with a chosen path. The tests then read the step list, the layer
 * checklist and the extent boxes. The library tests call the step and layer queries directly and
 * fold each OdbStepLayers result and its box texts into a small view. Each window is disposed by a
 * using block, so the library's progress callback is cleared before the next test.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TestRvConverter.Tests
{
    public class OdbJobWindowTests
    {
        /// <summary>
        /// Lists expected after loading the test job, in the order the library returns them; the
        /// filtered queries further down leave out OrderEnum_doc.
        /// </summary>
        static readonly string[] AllSteps = { "array", "coupon", "nkpnl", "panel", "pcb" };
        static readonly string[] AllLayers = { "sst", "top", "bot", "drl", "OrderEnum_doc" };

        /// <summary>
        /// State that every successful load must leave: all steps listed with pcb selected, all
        /// layers listed with only the first one checked, and the extent boxes filled.
        /// </summary>
        static void AssertListed(Window window)
        {
            Assert.Equal(AllSteps, window.Items("listSteps"));
            Assert.Equal("pcb", window.Get<ListBox>("listSteps").SelectedItem);
            Assert.Equal(AllLayers, window.Items("ckbxLyrs"));
            Assert.Equal(new[] { 0 }, window.Get<CheckedListBox>("ckbxLyrs").CheckedIndices.Cast<int>());
            // Selecting the last step read its extents.
            Assert.Equal("10", window.Get<TextBox>("tbStpMaxX").Text);
            Assert.Equal("20", window.Get<TextBox>("tbStpMaxY").Text);
        }

        [Fact]
        public void GetStepsLyrs_lists_a_job_folder()
        {
            using (var window = new Window())
            {
                // Typing the path only fills the box; the click handler does the loading and is
                // expected to open no box.
                window.Get<ComboBox>("cbOdbTgz").Text = Data.Job;
                Assert.Empty(window.Click("btnGetStepsLyrs_Click"));
                AssertListed(window);
            }
        }

        [Fact]
        public void GetStepsLyrs_lists_a_tgz()
        {
            using (var window = new Window())
            {
                // Same load from a .tgz, which the handler unpacks before listing.
                window.Get<ComboBox>("cbOdbTgz").Text = Data.Tgz();
                Assert.Empty(window.Click("btnGetStepsLyrs_Click"));
                AssertListed(window);
            }
        }

        [Fact]
        public void GetOdb_puts_the_chosen_folder_in_the_box_and_lists_it()
        {
            using (var window = new Window())
            {
                // The folder dialog is answered with the job path; the handler copies it into the
                // box and then loads.
                Assert.Empty(window.Click("btnGetOdb_Click", Data.Job));
                Assert.Equal(Data.Job, window.Get<ComboBox>("cbOdbTgz").Text);
                AssertListed(window);
            }
        }

        [Fact]
        public void GetTgz_puts_the_chosen_file_in_the_box_and_lists_it()
        {
            var tgz = Data.Tgz();
            using (var window = new Window())
            {
                // button4_Click is the .tgz chooser; the chosen file also joins the box's
                // drop-down items.
                Assert.Empty(window.Click("button4_Click", tgz));
                Assert.Equal(tgz, window.Get<ComboBox>("cbOdbTgz").Text);
                Assert.Contains(tgz, window.Items("cbOdbTgz"));
                AssertListed(window);
            }
        }

        [Fact]
        public void GetCamFiles_puts_the_chosen_file_in_the_box_without_listing()
        {
            var cam = Path.Combine(Data.Dir, "mm.gbx");
            using (var window = new Window())
            {
                Assert.Empty(window.Click("btnGetCamFiles_Click", cam));
                Assert.Equal(cam, window.Get<ComboBox>("cbOdbTgz").Text);
                // A CAD file is not listed: the step list keeps the items the new form starts
                // with.
                Assert.Equal(new[] { "pcb", "array", "panel" }, window.Items("listSteps"));
            }
        }

        [Fact]
        public void Picking_an_earlier_path_reloads_lists_and_extents()
        {
            using (var window = new Window())
            {
                var box = window.Get<ComboBox>("cbOdbTgz");
                box.Items.Add(Data.Job);
                // Setting SelectedIndex raises the box's selection handler, which loads the picked
                // path as the button does; no box is expected.
                Assert.Empty(Dialogs.Answer(() => box.SelectedIndex = box.Items.Count - 1));
                AssertListed(window);
            }
        }

        [Fact]
        public void Selecting_a_step_shows_its_extents_in_mm()
        {
            using (var window = new Window())
            {
                window.Get<ComboBox>("cbOdbTgz").Text = Data.Job;
                window.Click("btnGetStepsLyrs_Click");
                // Selecting a step raises the list's handler, which fills the extent boxes; the
                // array profile is 1 inch square, or 25.4 mm.
                Assert.Empty(Dialogs.Answer(() => window.Get<ListBox>("listSteps").SelectedItem = "array"));
                Assert.Equal(new[] { "0", "0", "25.4", "25.4" },
                    new[] { "tbStpMinX", "tbStpMinY", "tbStpMaxX", "tbStpMaxY" }.Select(b => window.Get<TextBox>(b).Text));

                window.Get<TextBox>("tbStpMaxX").Text = "";
                // With the box cleared, the button reads the selected step's extents again.
                Assert.Empty(window.Click("btnGetStepMinMax_Click"));
                Assert.Equal("25.4", window.Get<TextBox>("tbStpMaxX").Text);
            }
        }

        [Fact]
        public void V_and_X_check_and_uncheck_all_layers()
        {
            using (var window = new Window())
            {
                window.Get<ComboBox>("cbOdbTgz").Text = Data.Job;
                window.Click("btnGetStepsLyrs_Click");
                var layers = window.Get<CheckedListBox>("ckbxLyrs");
                // button2_Click_1 checks every layer, and button3_Click unchecks them all.
                window.Click("button2_Click_1");
                Assert.Equal(AllLayers.Length, layers.CheckedItems.Count);
                window.Click("button3_Click");
                Assert.Empty(layers.CheckedItems.Cast<object>());
            }
        }

        [Fact]
        public void CleanUnZipBuffer_clears_the_buffer_and_shows_the_result()
        {
            string tgz = Data.Tgz(), buffer = "", job = "";
            // With an empty buffer argument the library picks the folder itself and returns the
            // unpacked job path in job.
            Dialogs.Answer(() => ClsRvConverter.CleanUnZipBuffer(ref tgz, ref buffer, ref job));
            Assert.True(File.Exists(Path.Combine(job, "matrix", "matrix")));

            using (var window = new Window())
                Assert.Equal(new[] { "Successs", "" }, window.Click("button1_Click"));
            Assert.False(Directory.Exists(job));
        }
    }

    public class OdbJobLibraryTests
    {
        /// <summary>
        /// Runs a query under Dialogs.Answer and keeps its steps, layers and box texts together for
        /// the assertions.
        /// </summary>
        static OdbStepLayersView Call(System.Func<ClsRvConverter.OdbStepLayers> call)
        {
            var texts = Dialogs.Answer(call, out var result);
            return new OdbStepLayersView { Steps = result.Steps, Layers = result.Layers, Texts = texts };
        }

        class OdbStepLayersView
        {
            public System.Collections.Generic.List<string> Steps, Layers, Texts;
        }

        static readonly string[] Filtered = { "sst", "top", "bot", "drl" };

        [Fact]
        public void GetOdbStepLayers_lists_every_step_and_layer()
        {
            // The unfiltered query also returns OrderEnum_doc and opens no box.
            var r = Call(() => ClsRvConverter.GetOdbStepLayers(Data.Job));
            Assert.Equal(new[] { "array", "coupon", "nkpnl", "panel", "pcb" }, r.Steps);
            Assert.Equal(new[] { "sst", "top", "bot", "drl", "OrderEnum_doc" }, r.Layers);
            Assert.Empty(r.Texts);
        }

        [Fact]
        public void GetOdbStepLayers_reports_a_missing_path_and_a_file_that_is_no_job()
        {
            var missing = Path.Combine(Data.NewFolder(), "none");
            // A missing path shows only Fail.
            Assert.Equal(new[] { "Fail" }, Call(() => ClsRvConverter.GetOdbStepLayers(missing)).Texts);

            var matrix = Path.Combine(Data.Job, "matrix", "matrix");
            var r = Call(() => ClsRvConverter.GetOdbStepLayers(matrix));
            // A file that is not a job gives a message naming it, and the step list holds one
            // empty string rather than none.
            Assert.Equal(new[] { matrix + " may not be a ODB TGZ File." }, r.Texts);
            Assert.Equal(new[] { "" }, r.Steps);
        }

        [Fact]
        public void TestSC_Test1_reads_the_job_with_8_bit_text()
        {
            // Test1 returns 1 with a Success box for the job and 0 with an ERROR box for a missing
            // folder; these texts differ from the names sReturnCode gives.
            Assert.Equal(new[] { "Success" }, Dialogs.Answer(() => TestSC.Test1(Data.Job), out var ok));
            Assert.Equal(1, ok);
            Assert.Equal(new[] { "ERROR" }, Dialogs.Answer(() => TestSC.Test1(Data.Job + "-none"), out var failed));
            Assert.Equal(0, failed);
        }

        [Fact]
        public void GetOdbStepLayersA_gives_a_step_and_the_steps_it_reaches()
        {
            // Without a step name all five steps come back; with flag false and array, array and
            // the pcb it reaches; with flag true and panel, panel with array and pcb below it.
            Assert.Equal(5, Call(() => ClsRvConverter.GetOdbStepLayersA(Data.Job)).Steps.Count);
            Assert.Equal(new[] { "array", "pcb" }, Call(() => ClsRvConverter.GetOdbStepLayersA(Data.Job, false, "array")).Steps);
            Assert.Equal(new[] { "array", "panel", "pcb" }, Call(() => ClsRvConverter.GetOdbStepLayersA(Data.Job, true, "panel")).Steps);
        }

        [Fact]
        public void GetOdbStepLayersA_with_the_flag_needs_a_top_step_name()
        {
            var message = new[] { Data.Job + " may not be a ODB TGZ File." };
            // With the flag set, a missing name fails with the job message, and so does array,
            // which is not a top step.
            Assert.Equal(message, Call(() => ClsRvConverter.GetOdbStepLayersA(Data.Job, true)).Texts);
            Assert.Equal(message, Call(() => ClsRvConverter.GetOdbStepLayersA(Data.Job, true, "array")).Texts);
        }

        [Fact]
        public void GetOdbTopStepsLayers_gives_steps_with_children_and_no_parent()
        {
            var r = Call(() => ClsRvConverter.GetOdbTopStepsLayers(Data.Job));
            // panel is the only top step; the layer list is filtered to four, without
            // OrderEnum_doc.
            Assert.Equal(new[] { "panel" }, r.Steps);
            Assert.Equal(Filtered, r.Layers);
        }

        [Fact]
        public void GetOdbBottomStepsLayers_gives_the_last_steps_reached_from_a_top_step()
        {
            Assert.Equal(new[] { "pcb" }, Call(() => ClsRvConverter.GetOdbBottomStepsLayers(Data.Job)).Steps);
            // The default and the named top step panel both lead down to pcb.
            var r = Call(() => ClsRvConverter.GetOdbBottomStepsLayers(Data.Job, "panel"));
            Assert.Equal(new[] { "pcb" }, r.Steps);
            Assert.Equal(Filtered, r.Layers);
        }

        [Fact]
        public void GetOdbIndependentStepsLayers_leaves_out_panel_helper_steps()
        {
            var r = Call(() => ClsRvConverter.GetOdbIndependentStepsLayers(Data.Job));
            // Only coupon is independent; array, nkpnl, panel and pcb are left out.
            Assert.Equal(new[] { "coupon" }, r.Steps);
            Assert.Equal(Filtered, r.Layers);
        }

        [Fact]
        public void GetOdb_RelatedDrillLayers_gives_drills_spanning_the_layers()
        {
            // A trailing comma in the layer list is accepted; drl spans bot, and no steps are
            // returned.
            var r = Call(() => ClsRvConverter.GetOdb_RelatedDrillLayers(Data.Job, "bot,"));
            Assert.Equal(new[] { "drl" }, r.Layers);
            Assert.Empty(r.Steps);
            // No drill spans sst, which gives a single empty string.
            Assert.Equal(new[] { "" }, Call(() => ClsRvConverter.GetOdb_RelatedDrillLayers(Data.Job, "sst")).Layers);
        }

        [Fact]
        public void GetOdbStepMinMax_reads_the_profile_in_mm()
        {
            // Starting at -1 shows that every bound is written.
            double minX = -1, minY = -1, maxX = -1, maxY = -1;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.GetOdbStepMinMax(Data.Job, "array", ref minX, ref minY, ref maxX, ref maxY), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 0, 0, 25.4, 25.4 }, new[] { minX, minY, maxX, maxY });
        }

        [Fact]
        public void GetOdbStepMinMax_reports_a_missing_step()
        {
            double minX = 0, minY = 0, maxX = 0, maxY = 0;
            var texts = Dialogs.Answer(() => ClsRvConverter.GetOdbStepMinMax(Data.Job, "none", ref minX, ref minY, ref maxX, ref maxY), out var ok);
            Assert.False(ok);
            Assert.Equal(new[] { Data.Job + " may not be a ODB TGZ File." }, texts);
        }

        [Fact]
        public void GetOdbStepLayerMinMax_reads_the_features_in_mm()
        {
            double minX = 0, minY = 0, maxX = 0, maxY = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.GetOdbStepLayerMinMax(Data.Job, "array", "top", ref minX, ref minY, ref maxX, ref maxY), out var ok));
            Assert.True(ok);
            // Rounding to 6 places lets computed mm values such as 22.86 compare exactly.
            Assert.Equal(new[] { 2.54, 2.54, 22.86, 12.7 }, new[] { minX, minY, maxX, maxY }.Select(v => System.Math.Round(v, 6)));
        }

        [Fact]
        public void GetOdbStepRepeatInfo_writes_the_step_repeat_blocks()
        {
            var file = Path.Combine(Data.NewFolder(), "sr.txt");
            double minX = 0, minY = 0, maxX = 0, maxY = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.GetOdbStepRepeatInfo(Data.Job, "panel", file, ref minX, ref minY, ref maxX, ref maxY), out var ok));
            Assert.True(ok);
            // The panel holds one step-repeat block, written as one comma-separated line, and its
            // own extents come back as 100 x 50 mm.
            Assert.Equal(new[] { "ARRAY,5,5,30,0,3,1,0,NO" }, File.ReadAllLines(file));
            Assert.Equal(new[] { 0, 0, 100.0, 50 }, new[] { minX, minY, maxX, maxY });
        }

        [Fact]
        public void CleanUnZipBuffer_unpacks_a_tgz_and_cleans_the_folder()
        {
            string tgz = Data.Tgz(), buffer = Data.NewFolder(), job = "";
            // A given buffer folder is used for unpacking, so the job path starts with it.
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.CleanUnZipBuffer(ref tgz, ref buffer, ref job), out var ok));
            Assert.True(ok);
            Assert.StartsWith(buffer, job);
            Assert.Equal(5, Call(() => ClsRvConverter.GetOdbStepLayers(job)).Steps.Count);

            // The one-argument overload deletes the buffer folder.
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.CleanUnZipBuffer(ref buffer), out ok));
            Assert.False(Directory.Exists(buffer));
        }

        [Fact]
        public void sReturnCode_names_and_numbers_the_codes()
        {
            Assert.Equal("Successs", sReturnCode.Str(TReturnCode.rcSuccess));
            Assert.Equal("Fail", sReturnCode.Str(TReturnCode.rcFail));
            Assert.Equal("UnAuthorized", sReturnCode.Str(TReturnCode.rcUnAuthorized));
            // A code outside the enum's names gives an empty name, while Int still returns its
            // number.
            Assert.Equal("", sReturnCode.Str((TReturnCode)42));
            Assert.Equal(42, sReturnCode.Int((TReturnCode)42));
        }
    }
}
