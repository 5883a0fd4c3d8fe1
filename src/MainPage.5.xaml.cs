using System;
using System.ServiceModel;
using System.Diagnostics;
using RalteBex.WbsSevice;
using RalteBex.Core.Services;
using RalteBex.Core.Models.WbsItemList;


namespace RalteBex;
using System.Text.Json;
using RalteBex.Pages;
using RalteBex.Pages.Master;
using System.ServiceModel.Security;
using Microsoft.Maui.Controls.Xaml;
using RalteBex.Core.Models.QcInspection;
using System.Net.Http.Json;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using RalteBex.Core.Services.Response;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : ContentPage
{
	// Properties for Pickers
	public List<string> Itemtype { get; set; } = new() { "STOCK", "NONSTOCK" };
	public List<string> BinList { get; set; } = new();
	public List<string> ActionOptions { get; set; } = new() { "A - Accept", "N - Reject", "R - Return", "H - Hold" };

	private readonly UserSessionService _session;
	private readonly WbsService _wbsService;
	private readonly InspectionService _inspectionService;

	public List<string> ReturnOptions { get; set; } = new() {};

	public bool _isActionPickerVisible;
	public bool IsActionPickerVisible { get => _isActionPickerVisible; set { _isActionPickerVisible = value; OnPropertyChanged(); } }

	public bool _isReturnPickerVisible;
	public bool IsReturnPickerVisible { get => _isReturnPickerVisible; set { _isReturnPickerVisible = value; OnPropertyChanged(); } }
	public RalteBex.Core.Models.QcInspection.Header CurrentHeader { get; set; }

	public MainPage()
	{
		InitializeComponent();
		_session = IPlatformApplication.Current.Services.GetService<UserSessionService>();
		_wbsService = IPlatformApplication.Current.Services.GetService<WbsService>();
		_inspectionService = IPlatformApplication.Current.Services.GetService<InspectionService>();
		CurrentHeader = _session.header;
		LoadHeaderData();
		btnSaveHeader.Clicked += OnSaveHeaderClick;

		// This is not awaited, so the pickers can fill in before or after the header loads.
		_ = LoadBinListAsync();
		// BindingContext is set last so the visibility bindings resolve against this page.
		BindingContext = this;
	}

	private static DataTemplate CreateItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var idLabel = new Label { IsVisible = false };
			idLabel.SetBinding(Label.TextProperty, "ItemID");

			var nameLabel = new Label();
			nameLabel.SetBinding(Label.TextProperty, "Name");

			var priceLabel = new Label();
			priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "السعر: {0}"));

			var qtyLabel = new Label();
			qtyLabel.SetBinding(Label.TextProperty, new Binding("Qty", stringFormat: "الكمية: {0}"));

			var details = new HorizontalStackLayout { Spacing = 20 };
			details.Children.Add(priceLabel);
			details.Children.Add(qtyLabel);

			var stack = new StackLayout();
			stack.Children.Add(idLabel);
			stack.Children.Add(nameLabel);
			stack.Children.Add(details);

			return new ViewCell { View = stack };
		});
	}

	private async Task LoadBinListAsync()
	{
		try
		{
			// The PICKING lookup feeds the return-reason picker and the BIN lookup feeds the
			// bin-status picker.
			var pickerResponse = await _wbsService.LoadDataPicker("2", "PICKING");
			var response = await _wbsService.LoadDataPicker("1", "BIN");

			// Pairs are read from the response text, so an entry with an empty Value or Key fails
			// to match and is dropped.
			var matches = System.Text.RegularExpressions.Regex.Matches(response.ToString(),
				@"Value\s*=\s*""([^""]+)""\s*,\s*Key\s*=\s*""([^""]+)""");

			HashSet<string> binSet = new();
			var items = new List<PickerItem>();

			foreach (System.Text.RegularExpressions.Match match in matches)
			{
				string value = match.Groups[1].Value;
				string key = match.Groups[2].Value;
				items.Add(new PickerItem { Value = value, Key = key });
				binSet.Add(key);
				Debug.WriteLine($"Value: {value}, Key: {key}");
			}

			var matchesPickers = System.Text.RegularExpressions.Regex.Matches(pickerResponse.ToString(),
				@"Value\s*=\s*""([^""]+)""\s*,\s*Key\s*=\s*""([^""]+)""");

			var itemsPickers = new List<PickerItem>();
			foreach (System.Text.RegularExpressions.Match match in matchesPickers)
			{
				string value = match.Groups[1].Value;
				string key = match.Groups[2].Value;
				itemsPickers.Add(new PickerItem { Value = value, Key = key });
			}

			// Each entry shows as "Key - Value", so a Key of "B1" with Value "Rack" shows "B1 -
			// Rack".
			var bins = items.Where(i => binSet.Contains(i.Key))
							.Select(i => $"{i.Key} - {i.Value}")
							.ToList();

			BinList = bins;
			// Only reasons whose key contains Understock, Service or Demo are offered, and the
			// match is case-sensitive.
			ReturnOptions = itemsPickers.Where(i => i.Key.Contains("Understock") || i.Key.Contains("Service") || i.Key.Contains("Demo"))
							.Select(i => $"{i.Key} - {i.Value}")
							.ToList(); ;
			// The lists raise no change notifications, so clearing the source first makes the
			// picker rebuild its items.
			ePicker.ItemsSource = null;
			ePicker.ItemsSource = BinList;
			rPicker.ItemsSource = null;
			rPicker.ItemsSource = ReturnOptions;

		}
		catch (Exception ex)
		{
			await DisplayAlert("Error", ex.Message, "OK");
		}
	}


	private async void LoadHeaderData()
	{
		try
		{
			// A missing header id falls back to "1", and a non-numeric id throws, which the catch
			// shows as an alert.
			var data = await _wbsService.GetQCInspectionHeader(int.Parse(CurrentHeader?.Headerid ?? "1"), CurrentHeader.Nomor, CurrentHeader.Tipe);

			var qCInspectionHeader = JsonSerializer.Deserialize<QCInspectionHeader>(data);
			var header = qCInspectionHeader?.Result?.Listhd;
			if (header != null)
			{
				lblLineInput.Text = $"Line: {header.linefeedid} | GR: {_session.header.Nogr}";
				lblSupp.Text = $"Suppplier: {header.suppliercode} - {header.suppliername}";
				lblItemCode.Text = header.itemcode;
				lblReceiveQty.Text = header.receiptqty;
				lblUM.Text = header.umname;
				lblLocation.Text = header.locationname;

				SetIfNotEmpty(dtpReceive, header.recievedate);
				SetIfNotEmpty(dtpDoc, header.documentereceiptdate);
				SetIfNotEmpty(dtpProd, header.productiondate);

				lblSample.Text = header.sample.ToString();
				lblReject.Text = header.reject.ToString();
				lblDefect.Text = header.defect.ToString();
				lblOk.Text = header.ok.ToString();

				// An empty value selects index 1, and an unmatched value gives -1, which leaves
				// nothing selected.
				itemTypePicker.SelectedIndex = string.IsNullOrEmpty(header.itemtype) ? 1 : itemTypePicker.ItemsSource.Cast<string>().ToList().IndexOf(header.itemtype);
				// The action is matched by substring, so the first entry containing it wins.
				actPicker.SelectedIndex = string.IsNullOrEmpty(header.action) ? 1 : actPicker.ItemsSource.Cast<string>().ToList().FindIndex(x => x.Contains(header.action));
				ePicker.SelectedIndex = string.IsNullOrEmpty(header.status) ? 0 : ePicker.ItemsSource.Cast<string>().ToList().FindIndex(x => x.Contains(header.status));
				entryList.ItemsSource = qCInspectionHeader.Result.Listdt;
			}
		}
		catch (Exception ex)
		{
			await DisplayAlert("Error", "LoadHeaderData : " + ex.Message, "OK");
		}
	}

	/// <summary>
	/// The header is fetched again, and only status, action, person and remarks are changed before
	/// saving. With no header returned, nothing is saved.
	/// </summary>
	private async void OnSaveHeaderClick(object sender, EventArgs e)
	{
			var data = await _wbsService.GetQCInspectionHeader11(int.Parse(CurrentHeader?.Headerid ?? "1"), CurrentHeader.Nomor, CurrentHeader.Tipe);
			var qCInspectionHeader = JsonSerializer.Deserialize<QCInspectionHeader>(data);
			var header = qCInspectionHeader?.Result?.Listhd;
			if (header == null) return;
			var status = "";
			// Only "key - value" entries are sent, as their full text, and anything else sends an
			// empty string.
			if (ePicker.SelectedItem != null && ePicker.SelectedItem.ToString().Contains("-"))
			{
				status = ePicker.SelectedItem.ToString();
			}
			var action = "";
			if (actPicker.SelectedItem != null && actPicker.SelectedItem.ToString().Contains("-"))
			{
				action = actPicker.SelectedItem.ToString();
			}
			header.status = $"{status}";
			header.action = action;
			header.actionpicadjid = _session.user.Id.ToString();
			header.actionpicadjid = _session.user.Name;
			header.actionremrksadj = edRemarkHeader.Text;

			var result = await _wbsService.SaveQCInspectionHeader(header);
	}
	private void ActionPicker_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (actPicker.SelectedItem != null && actPicker.SelectedItem.ToString().Contains("-"))
		{
			// The key is the text before the first '-', so "N - Reject" gives "N" and shows the
			// reason picker.
			var key = actPicker.SelectedItem.ToString().Split('-')[0].Trim(); // "A", "N", etc.
			IsActionPickerVisible = key.Contains("N");
			// Each action change resets the reason picker to its first entry.
			rPicker.SelectedIndex = 0; ;
		}
		else
		{
			IsActionPickerVisible = false;
		}
		OnPropertyChanged(nameof(IsActionPickerVisible));
	}

	private void SetIfNotEmpty(DatePicker picker, string? dateString)
	{
		// Null or unparseable text falls back to today, and parsing follows the device culture.
		if (DateTime.TryParse(dateString, out DateTime parsedDate))
		{
			picker.Date = parsedDate;
		}
		else
		{
			picker.Date = DateTime.Today; // fallback
		}
	}
}
